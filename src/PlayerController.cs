using UnityEngine;

/// <summary>
/// Base of the player characters. Holds the state that the HUD, camera, crosshair, spawner and
/// enemies read from a player object, and declares what every character must handle: damage,
/// knockback, pickups, level points, the car and its team.
/// PlayerControllerTopDown is the character of the top-down modes.
/// </summary>
public abstract class PlayerController : Photon.MonoBehaviour
{
    public PlayerActions playerActions;
    public PlayerWeapon playerWeapon;
    public GameObject CrosshairPrefab;
    public GameObject playerCrosshairGO;
    public PlayerCrosshair playerCrosshair;
    public Team m_Team;
    public byte playerNumber;

    public Rigidbody2D playerRigidbody2D;
    public Animator animator;
    public SpriteRenderer sprite;
    public Sprite healthPadImage;
    public int spriteBoundSizeY;
    public int sortingOrderPlayer;

    public float speed = 5f;
    public Vector2 movement;
    public float velocity;
    public float angleToShoot;
    public bool facingRight = true;
    public bool facingFront = true;
    public bool cameraFollowAttached;
    public bool isDrivingCar;

    public bool isDead;
    /// <summary>
    /// After a hit the player takes no damage until hitTime, reset to hitTimeReset seconds, runs
    /// out.
    /// </summary>
    public bool hited;
    public float hitTime;
    public float hitTimeReset = 0.5f;

    public int health = 10;
    public int maxHealth = 10;
    public int money;
    public int maxMoney = 999;
    public int currentLevel = 1;
    public int currentLevelPoint;
    public int nextLevelPoint = 10;

    public int Health
    {
        get
        {
            return this.health;
        }
        set
        {
            this.health = value;
        }
    }

    public int Money
    {
        get
        {
            return this.money;
        }
        set
        {
            this.money = value;
        }
    }

    public int Level
    {
        get
        {
            return this.currentLevel;
        }
        set
        {
            this.currentLevel = value;
        }
    }

    public string GetCurrentMoney()
    {
        return this.money.ToString();
    }

    public abstract void SetTeam(Team team);

    public abstract void DealDamage(int damage, KilledByManager.KilledBy killedBy);

    /// <summary>
    /// angleHitted is the direction of the blow, in degrees; the player is pushed along it.
    /// </summary>
    public abstract void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted);

    public abstract void KnockBack(float angle, int force);

    public abstract void KnockBackReverse(float angle, int force);

    public abstract void IncreasePlayerLevelPoint(int ammountLevelPoint);

    public abstract void SendIncreaseMaxHealth(int healthAmount);

    public abstract void SendPickupFirstAid(int healAmount);

    public abstract void SendPickupAmmo(int ammoMultiplier);

    public abstract void SendPickupMoney(int moneyAmount);

    public abstract void SendPickupNextLevel();

    public abstract void PickupCar(Vector2 carPosition, GameObject carGO);
}
