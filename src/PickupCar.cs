using UnityEngine;

/// <summary>
/// A car the player gets into by touching it; the player then drives it along and turns
/// carSpriteGO, the child that draws the car.
/// </summary>
public class PickupCar : MonoBehaviour
{
    public GameObject carSpriteGO;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            coll.GetComponent<PlayerController>().PickupCar(transform.position, gameObject);
        }
    }
}
