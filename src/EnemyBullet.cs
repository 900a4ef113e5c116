/*
 * Turns an enemy projectile into something player shots can hit. Destroyable ones take the
 * bullet's damage and consume certain bullet types; the rest react only to the axe and mace.
 * Damage goes to a parent EnemyHealth when there is one, and the projectile dies, with an optional
 * explosion, once that health is gone or when it has none. Its own damage is scaled by difficulty
 * at Start.
 */
using UnityEngine;

public class EnemyBullet : Bullet 
{
    SpriteRenderer spriteRenderer;

    bool isDead;
    bool hited;

    float hitTime = .1f;
    float hitTimeReset = .1f;

    public bool canBeDestroyed;
    public bool withExplosion;
    public bool withFlashSprite;

    void Start ()
    {
        spriteRenderer = GetComponent<SpriteRenderer> ();

        SetDifficult();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only player shots count; bullets flagged as enemy shots pass through.
        if (coll.tag.Equals("Bullet"))
        {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();

            if (bullet.isEnemyShot == false)
            {
                if (canBeDestroyed)
                {
                    Hit(bullet.damage);

                    // Only these weapon types are consumed on impact; other bullets damage the
                    // projectile and keep going.
                    switch (bullet.weaponType)
                    {
                        case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
                            bullet.Destroy();
                            break;
                        case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
                            bullet.Destroy();
                            break;
                        case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
                            bullet.Destroy();
                            break;
                        case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
                            bullet.Destroy();
                            break;
                    }
                }
                else
                {
                    // Projectiles that cannot be shot down react only to these melee weapons,
                    // which deal 1000 damage.
                    switch (bullet.weaponType)
                    {
                        case PlayerWeapon.WeaponType.GBPickupWeaponAxe:
                            AudioManager.Instance.AxeHitted();
                            Hit(1000);
                            break;
                        case PlayerWeapon.WeaponType.MSPickupWeaponMaceOne:
                            AudioManager.Instance.AxeHitted();
                            Hit(1000);
                            break;
                    }
                }
            }
        }
    }

    public void Hit(int damage)
    {
        if (withFlashSprite)
        {
            FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer, 6, .025f, 0);
        }

        EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();

        if (enemyHealth != null)
        {
            enemyHealth.Damage(damage);
        }

        hited = true;
        hitTime = hitTimeReset;

        // A projectile with no health dies at its first hit.
        if (enemyHealth == null || enemyHealth.currentHP <= 0)
        {
            Dead();
        }
    }

    public void Dead()
    {
        isDead = true;

        // Explosion effects are optional per projectile; the light also depends on the
        // ExplosionLight setting.
        if (withExplosion)
        {
            AudioManager.Instance.Explosion();

            GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
            explosion.transform.position = transform.position;

            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
                explosionPointLight.transform.position = transform.position;
            }

            GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
            explosionParticleSystem.transform.position = transform.position;

            CameraFollow.Instance.ShakeCameraExplosion();
        }
        
        Destroy();        
    }

    /// <summary>
    /// Difficulty level 0 halves Damage and level 2 raises it by half; other levels leave it
    /// unchanged. Example: 10 becomes 5 or 15. Start calls it, so the scaling applies once per
    /// Start.
    /// </summary>
    public void SetDifficult ()
    {
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0:
                Damage = Damage / 2;
                break;

            case 2:
                Damage = Damage + Damage / 2;
                break;
        }
    }
}
