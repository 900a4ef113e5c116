using UnityEngine;

/// <summary>
/// Item lying on the ground (first aid, ammo, money or the way to the next level). The first live
/// player to touch it gets it through the matching Send method of its controller, with amount as
/// the argument (the next-level pickup takes none), and the pickup is gone.
/// </summary>
public class Pickup : MonoBehaviour
{
    public enum PickupType
    {
        FirstAid,
        Ammo,
        Money,
        NextLevel
    }

    public PickupType pickupType;
    public int amount = 1;

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Dead players are retagged "Dead", so they cannot take it.
        if (coll.gameObject.CompareTag("Player"))
        {
            PlayerController playerController = coll.GetComponent<PlayerController>();
            switch (pickupType)
            {
                case PickupType.FirstAid:
                    playerController.SendPickupFirstAid(amount);
                    break;
                case PickupType.Ammo:
                    playerController.SendPickupAmmo(amount);
                    break;
                case PickupType.Money:
                    playerController.SendPickupMoney(amount);
                    break;
                case PickupType.NextLevel:
                    playerController.SendPickupNextLevel();
                    break;
            }
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
