/*
 * Spawns platform pieces one after another. Awake stores this instance in a static field so pieces
 * can reach it. On the master client, each request places a random piece 7 units below the given
 * height and spawns networked weapon pickups on some of its spawn points.
 */
using UnityEngine;

public class MapGeneratorPlatofm : MonoBehaviour {

    public GameObject[] pieces;
    public GameObject[] pickupWeapons;
    public GameObject pickupAmmo;



    public static MapGeneratorPlatofm Instance = null;
    private void Awake()
    {
        Instance = this;
    }

    public void GerenateNextPiece(float positionY)
    {
        if(PhotonNetwork.isMasterClient)
        {
            GameObject piece = Instantiate(pieces[Random.Range(0, pieces.Length)], new Vector2(0, positionY - 7), Quaternion.identity);
            piece.transform.parent = transform;

            GameObject[] spawnPoints = piece.GetComponent<Piece>().spawnPoints;

            // Random.Range with ints excludes the maximum, so the count runs from 0 to one less
            // than the number of spawn points, which are filled from the first.
            int pickupWeaponCount = Random.Range(0, spawnPoints.Length);

            for(int i = 0; i < pickupWeaponCount; ++i)
            {
                SpawnPickupWeapon(spawnPoints[i].transform.position);
            }
                
        }

    }

    public void SpawnPickupAmmo(Vector3 position)
    {
        PhotonNetwork.InstantiateSceneObject(pickupAmmo.name, position, Quaternion.identity, 0, null);
    }

    public void SpawnPickupWeapon(Vector3 position)
    {
        if(pickupWeapons.Length > 0)
        {
            int randWeapon = Random.Range(0, pickupWeapons.Length);
            PhotonNetwork.InstantiateSceneObject(pickupWeapons[randWeapon].name, position, Quaternion.identity, 0, null);
        }
    }
}
