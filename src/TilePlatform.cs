/*
 * A destructible tile that reacts to bullets and player contact. Bullet triggers first play an
 * impact or explosion effect chosen by weapon type, then player shots can damage the tile when
 * canBeDestroyedByShoot is set, and player contact can damage it when canBeDestroyedByPlayer is
 * set. All damage goes through Hit, which is throttled by a cooldown and forwards damage to an
 * EnemyHealth in the parent chain. When that health drops to zero, the tile plays explosion sound,
 * light, particles and camera shake, then destroys its own GameObject.
 */
using UnityEngine;

public class TilePlatform : MonoBehaviour
{
    public int indexX, indexY;
    public bool canBeDestroyedByShoot, canBeDestroyedByPlayer;
    SpriteRenderer spriteRenderer;
    bool isDead;
    /// <summary>
    /// hitTime is the cooldown: Update lowers it every frame, and Hit only lands when it is at or
    /// below zero, then resets it to hitTimeReset. Because it starts at 0.5, hits in the first half
    /// second are ignored.
    /// </summary>
    float hitTime = 0.5f, hitTimeReset = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        hitTime -= Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Bullet"))
        {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();
            AudioManager.Instance.BulletRicochet();
            GameObject newGameObject = null;
            // The bouncing ball case, and any weapon type not listed, leaves the bullet alive and
            // spawns no effect. Damage is still applied below.
            switch (bullet.weaponType)
            {
                case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
                    bullet.Destroy();
                    newGameObject = TrashMan.spawn(TrashMan.instance.MSShootImpact, this.transform.position, Quaternion.identity);
                    newGameObject.transform.position = transform.position;
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
                    bullet.Destroy();
                    newGameObject = TrashMan.spawn(TrashMan.instance.MSShootImpact, this.transform.position, Quaternion.identity);
                    newGameObject.transform.position = transform.position;
                    break;
                case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
                    bullet.Destroy();
                    newGameObject = TrashMan.spawn(TrashMan.instance.MSShootImpact, this.transform.position, Quaternion.identity);
                    newGameObject.transform.position = transform.position;
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
                    break;
                case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
                    bullet.Destroy();
                    newGameObject = TrashMan.spawn(TrashMan.instance.MSShootImpact, this.transform.position, Quaternion.identity);
                    newGameObject.transform.position = transform.position;
                    break;
                // A rocket triggers a full explosion here. The point light spawns only when the
                // ExplosionLight setting equals 1.
                case PlayerWeapon.WeaponType.MSRocketLauncher:
                    AudioManager.Instance.Explosion();
                    newGameObject = TrashMan.spawn(TrashMan.instance.MSExplosion, this.transform.position, Quaternion.identity);
                    newGameObject.transform.position = transform.position;
                    if (SettingsManager.Instance.ExplosionLight == 1)
                    {
                        GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, this.transform.position, Quaternion.identity);
                        explosionPointLight.transform.position = transform.position;
                    }
                    GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, this.transform.position, Quaternion.identity);
                    explosionParticleSystem.transform.position = transform.position;
                    CameraFollow.Instance.ShakeCameraExplosion();
                    bullet.Destroy();
                    break;
            }
            // Enemy shots never damage the tile, whatever the weapon type.
            if (!bullet.isEnemyShot && canBeDestroyedByShoot)
            {
                Hit(bullet.damage, true);
            }
        }
        if (coll.gameObject.CompareTag("PlayerTrigger"))
        {
            if (canBeDestroyedByPlayer)
            {
                // Player contact damages the tile without the sprite flash.
                Hit(coll.GetComponent<PlayerTrigger>().damage, false);
            }
        }
    }

    /// <summary>
    /// Fires on every physics step while the player trigger overlaps the tile. The cooldown in Hit
    /// limits this to one hit per hitTimeReset seconds.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("PlayerTrigger"))
        {
            if (canBeDestroyedByPlayer)
            {
                Hit(coll.GetComponent<PlayerTrigger>().damage, false);
            }
        }
    }

    /// <summary>
    /// If no EnemyHealth exists in the parents, the cooldown still resets and the flash still
    /// plays, but no damage is done and the tile never dies. Example: with currentHP 3 and damage
    /// 1, three hits at least 0.5 s apart destroy the tile.
    /// </summary>
    public void Hit(int damage, bool withFlash)
    {
        if (!isDead && hitTime <= 0)
        {
            hitTime = hitTimeReset;
            if (withFlash)
            {
                FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer, 6, 0.025f, 0);
            }
            EnemyHealth health = GetComponentInParent<EnemyHealth>();
            if (health != null)
            {
                health.Damage(damage);
            }
            if (health != null && health.currentHP <= 0)
            {
                Dead();
            }
        }
    }

    public void Dead()
    {
        ExplodeTile();
    }

    public void ExplodeTile()
    {
        AudioManager.Instance.Explosion();
        if (SettingsManager.Instance.ExplosionLight == 1)
        {
            GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, this.transform.position, Quaternion.identity);
            explosionPointLight.transform.position = transform.position;
            explosionPointLight.GetComponent<Light>().intensity = 2f;
            explosionPointLight.SetActive(true);
        }
        // The particle system is loaded by name from Resources and instantiated directly, not
        // taken from the pool. Its sorting layer is set to PlayerBehind.
        GameObject explosionParticleSystem = Instantiate(Resources.Load("GeneralExplosionParticleSystem"), transform.position, Quaternion.identity) as GameObject;
        explosionParticleSystem.GetComponent<RendererSortLayer>().sortingLayerName = "PlayerBehind";
        CameraFollow.Instance.ShakeCameraExplosion();
        // Only this tile's GameObject is destroyed, not the parent that holds EnemyHealth.
        Destroy(gameObject);
    }
}
