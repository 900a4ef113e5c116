using UnityEngine;

/// <summary>
/// A shot in flight, fired by a player (isEnemyShot false) or an enemy. What it hits reads its
/// weaponType, damage, killedBy and playerController and decides whether to take it out of play
/// with Destroy. Most shots are pooled, so the shooter sets every field again on each spawn.
/// </summary>
public class Bullet : MonoBehaviour
{
    public bool isEnemyShot;
    public PlayerWeapon.WeaponType weaponType;
    public KilledByManager.KilledBy killedBy;
    /// <summary>
    /// The player who fired it; an enemy killed by it gives that player its level points.
    /// </summary>
    public PlayerController playerController;
    public int damage = 1;

    // Flight speed in units per second.
    [SerializeField]
    private float speed = 10f;

    /// <summary>
    /// Writes are clamped so a shot always deals at least 1, as Enemy.Damage does.
    /// </summary>
    public int Damage
    {
        get
        {
            return this.damage;
        }
        set
        {
            if (value <= 0)
            {
                this.damage = 1;
            }
            else
            {
                this.damage = value;
            }
        }
    }

    /// <summary>
    /// Flies along angle (degrees, 0 = right, counterclockwise) at speed.
    /// </summary>
    public void SetVelocity(float angle)
    {
        SetVelocity(angle, 0f);
    }

    /// <summary>
    /// Flies along angle at speed plus speedIncrease, e.g. 2 makes a speed 10 shot fly at 12.
    /// </summary>
    public void SetVelocity(float angle, float speedIncrease)
    {
        Vector2 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        GetComponent<Rigidbody2D>().velocity = direction * (speed + speedIncrease);
    }

    /// <summary>
    /// Takes the shot out of play: a shot from the TrashMan pool goes back there for reuse, and
    /// TrashMan destroys one that was instantiated directly.
    /// </summary>
    public void Destroy()
    {
        TrashMan.despawn(gameObject);
    }
}
