using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the perks of the items the player has picked up, and the items
/// themselves for the HUD's item slots. Reset clears them when a player spawns or dies.
/// </summary>
public class PickupItemManager : MonoBehaviour
{
    public bool doubleDamage;
    public bool lessDamage;
    public bool moreOneDamageToEnemiesOnCollision;
    public bool moveFaster;
    public bool semiImmortal;
    public List<GameObject> listOfAllItemsPickupedUp = new List<GameObject>();
    public static PickupItemManager Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sprite of the item picked up at that place in the list, as drawn by its SpriteRenderer.
    /// </summary>
    public Sprite GetItemSprite(int index)
    {
        return listOfAllItemsPickupedUp[index].GetComponent<SpriteRenderer>().sprite;
    }

    public void Reset()
    {
        doubleDamage = false;
        lessDamage = false;
        moreOneDamageToEnemiesOnCollision = false;
        moveFaster = false;
        semiImmortal = false;
        listOfAllItemsPickupedUp.Clear();
    }
}
