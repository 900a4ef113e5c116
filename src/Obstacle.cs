/*
 * Turns this object into a destructible or indestructible obstacle that reacts to 2D trigger
 * contacts. Bullets flash its sprite and may be removed depending on their weapon type, while
 * player shots on a destroyable obstacle, and any object tagged as an explosion, call Hit. Hit
 * plays a sound for the obstacle type and passes the damage to an EnemyHealth on this object or a
 * parent. Once that health reaches zero, Dead spawns explosion effects and a hole, then removes
 * the object. On the master client, the obstacle also removes itself six seconds after the game
 * manager reports no live enemies.
 */
using BetterTags;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public enum ObstacleType { Undefined, MSObstacleMetalSound, MSObstacleRicochetSound };
    public ObstacleType obstacleType;

    public GameObject spotlightGO;

    /// <summary>
    /// Update runs every frame, so this flag keeps the six-second removal from being scheduled
    /// again on each frame after enemies reach zero.
    /// </summary>
    bool invokedDestroy;

    SpriteRenderer spriteRenderer;

    public bool canBeDestroyed;
    /// <summary>
    /// Set by Dead and checked in Hit, so later hits that arrive before removal do not run the
    /// explosion sequence a second time.
    /// </summary>
    bool isDead;
    bool hited;
    int enemiesLive = 1;

    float hitTime = 0.1f;
    float hitTimeReset = 0.1f;
    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The spotlight is optional and starts hidden.
        if (spotlightGO != null)
        {
            spotlightGO.SetActive(false);
        }
    }

    /// <summary>
    /// Invoke in Update finds this method by its string name "Destroy". In offline mode it removes
    /// the object locally; otherwise PhotonNetwork.Destroy removes it across the network.
    /// </summary>
    void Destroy()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only the master client schedules the timed removal, so the networked destroy is
        // requested by one client.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (GameManager.Instance.enemiesLive == 0 && !invokedDestroy)
        {
            invokedDestroy = true;
            Invoke("Destroy", 6);
        }
    }


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag.Equals("Bullet"))
        {
            Bullet theBullet = (Bullet)coll.gameObject.GetComponent(typeof(Bullet));

            // Enemy shots, and bullets hitting a non-destroyable obstacle, deal no damage but
            // still go through the bullet removal and flash below.
            if (!theBullet.isEnemyShot && canBeDestroyed)
            {
                Hit(theBullet.damage);
            }
            // Bouncing ball and arrow bow bullets are not removed, and neither is any weapon type
            // missing from this list. Grenade launcher bullets are removed through their own
            // BulletGranadeLauncher component.
            switch (theBullet.weaponType)
            {
                case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
                    theBullet.Destroy();
                    AudioManager.Instance.BulletBazookaExplosion();
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponShotGun:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponAssaultRiffle:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponGranadeLauncher:
                    BulletGranadeLauncher grenade = coll.gameObject.GetComponent<BulletGranadeLauncher>();
                    grenade.Destroy();
                    break;
                case PlayerWeapon.WeaponType.MSGranadeLauncherExplosion:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.GBPickupWeaponArrowBow:
                    break;
                case PlayerWeapon.WeaponType.HSPickupWeaponRifle:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.HSPickupWeaponRiffleReflect:
                    theBullet.Destroy();
                    break;
                case PlayerWeapon.WeaponType.HSPickupWeaponRevolverReflect:
                    theBullet.Destroy();
                    break;
            }
            // Every bullet flashes the sprite, so a damaging bullet flashes it twice: once in Hit
            // and once here.
            FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer, 6, 0.025f, 0);

        }

        if (coll.gameObject.GetComponent<Tag>() != null)
        {
            // An explosion deals 1000 damage whether or not canBeDestroyed is set.
            if (coll.gameObject.GetComponent<Tag>().HasTag("BetterTagExplosion"))
            {
                Hit(1000);
            }
        }
    }

    public void Hit(int damage)
    {
        FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer, 6, 0.025f, 0);

        switch (obstacleType)
        {
            case ObstacleType.MSObstacleMetalSound:
                AudioManager.Instance.Metal();
                break;
            case ObstacleType.MSObstacleRicochetSound:
                AudioManager.Instance.BulletRicochet();
                break;
        }

        // Without an EnemyHealth on this object or a parent, Hit only flashes and plays a sound,
        // and Dead is never reached.
        EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();

        if (enemyHealth != null)
        {
            enemyHealth.Damage(damage);
        }

        hited = true;
        hitTime = hitTimeReset;

        // Checked after Damage so a single hit that brings HP to zero or below triggers Dead
        // immediately; later hits before the destroy takes effect do not run it again.
        if (enemyHealth != null && enemyHealth.currentHP <= 0 && !isDead)
        {
            Dead();
        }
    }

    public void Dead()
    {
        isDead = true;

        AudioManager.Instance.Explosion();

        GameObject theExplosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
        theExplosion.transform.position = transform.position;

        // The point light is spawned only when the ExplosionLight setting equals 1.
        if (SettingsManager.Instance.ExplosionLight == 1)
        {
            GameObject theLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
            theLight.transform.position = transform.position;
        }
        //Explosion particles
        GameObject particles = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
        particles.transform.position = transform.position;

        //Shake the camera
        CameraFollow.Instance.ShakeCameraExplosion();

        InstantiateExplosionHole();

        // Calls the network-aware Destroy above rather than Object.Destroy.
        this.Destroy();
    }
    public void InstantiateExplosionHole()
    {
        // Resources.Load finds the hole prefab by name, so the prefab must be inside a Resources
        // folder.
        Instantiate(Resources.Load("MSExplosionHole"),GetComponent<Transform>().position, Quaternion.identity);
    }
}
