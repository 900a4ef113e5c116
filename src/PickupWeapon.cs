using UnityEngine;

/// <summary>
/// A weapon lying on the ground, dropped by an enemy or a dead player. The first live player to
/// touch it takes it up with its rounds, and the pickup is gone.
/// </summary>
public class PickupWeapon : MonoBehaviour
{
    [SerializeField]
    private PlayerWeapon.WeaponType weaponType;
    [SerializeField]
    private int ammo = 40;

    /// <summary>
    /// Pushes go along angle (degrees) with force, as the enemies' own KnockBackReversi does.
    /// </summary>
    public void KnockBackReversi(GameObject go, float angle, int force)
    {
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        go.GetComponent<Rigidbody2D>().AddForce(dir * force);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Dead players are retagged "Dead", so they cannot take it.
        if (coll.gameObject.CompareTag("Player"))
        {
            coll.GetComponent<PlayerController>().playerWeapon.PickupWeapon(weaponType, ammo, true);
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
