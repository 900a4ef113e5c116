/*
 * Once something enters its trigger, it disables its collider and requests the next piece below.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{

    public GameObject[] spawnPoints;  

	void OnTriggerEnter2D (Collider2D coll) {
        GetComponent<BoxCollider2D>().enabled = false;
        MapGeneratorPlatofm.Instance.GerenateNextPiece(transform.position.y);	
	}
}
