/*
 * Base for enemies that turns 2D trigger contacts into damage in both directions. Player bullets
 * are routed by weapon type to HitEnemy, which may double the amount when the double-damage pickup
 * is active and then passes it to the subclass's Hit. Touching the player passes this enemy's
 * damage, cause and angle to the PlayerController. OnTriggerEnter2D handles the first contact and
 * OnTriggerStay2D repeats while the overlap lasts; both skip bullet and player handling once
 * isDead is set. SetDifficult rescales health and damage from the difficulty setting and goes
 * through the Damage property, so damage stays at least 1.
 */
using BetterTags;
using UnityEngine;

public abstract class Enemy : Photon.MonoBehaviour
{
	/// <summary>
	/// Cause reported to the player when this enemy's contact damage hits them.
	/// </summary>
	public KilledByManager.KilledBy killedBy;

	public bool isDead;

	public bool spottedPlayer;

	public Vector3 vectorToTarget;

	/// <summary>
	/// Sent with contact damage to PlayerController.DealDamage; this class only reads it.
	/// </summary>
	public float angle;

	public GameObject spotlightGO;

	public int damage = 1;

	/// <summary>
	/// Writes of zero or less store 1, so halving a damage of 1 (1 / 2 = 0 in integer math) still
	/// leaves 1.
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

	private void Start()
	{
		if (this.spotlightGO != null)
		{
			// The spotlight starts hidden, whatever its state in the scene.
			this.spotlightGO.SetActive(false);
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.CompareTag("Bullet") && !this.isDead)
		{
			Bullet bullet = coll.gameObject.GetComponent<Bullet>();
			// Shots flagged as enemy shots pass through with no effect here.
			if (!bullet.isEnemyShot)
			{
				// Most types destroy the bullet and pass its damage on. Bouncing ball, arrow, axe,
				// mace and sword keep the bullet alive after the hit, and axe, mace and sword also
				// play a hit sound and shake the camera.
				switch (bullet.weaponType)
				{
				case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
					bullet.Destroy();
					AudioManager.Instance.BulletBazookaExplosion();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponShotGun:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponAssaultRiffle:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponGranadeLauncher:
				{
					// The grenade only explodes here; this case calls neither Destroy nor
					// HitEnemy.
					BulletGranadeLauncher grenade = coll.gameObject.GetComponent<BulletGranadeLauncher>();
					grenade.Explode();
					break;
				}
				case PlayerWeapon.WeaponType.MSGranadeLauncherExplosion:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponArrowBow:
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponAxe:
					this.HitEnemy(bullet.damage);
					AudioManager.Instance.AxeHitted();
					CameraFollow.Instance.ShakeCameraBullet(CameraFollow.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponDevilFork:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMaceOne:
					this.HitEnemy(bullet.damage);
					AudioManager.Instance.AxeHitted();
					CameraFollow.Instance.ShakeCameraBullet(CameraFollow.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
				case PlayerWeapon.WeaponType.HSPickupWeaponRifle:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.HSPickupWeaponRiffleReflect:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.HSPickupWeaponRevolverReflect:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.DGPickupWeaponSwordOne:
					this.HitEnemy(bullet.damage);
					AudioManager.Instance.AxeHitted();
					CameraFollow.Instance.ShakeCameraBullet(CameraFollow.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
				}
			}
		}
		if (coll.gameObject.CompareTag("Player") && !this.isDead)
		{
			// With this pickup, touching the player also costs the enemy 3 damage before the
			// player is hurt.
			if (PickupItemManager.Instance.moreOneDamageToEnemiesOnCollision)
			{
				this.HitEnemy(3);
			}
			PlayerController playerController = coll.GetComponent<PlayerController>();
			if (playerController != null)
			{
				playerController.DealDamage(this.damage, this.killedBy, this.angle);
			}
		}
		// Objects carrying the BetterTagExplosion tag deal a fixed 6, regardless of any bullet
		// damage.
		if (coll.gameObject.GetComponent<BetterTags.Tag>() != null && coll.gameObject.GetComponent<BetterTags.Tag>().HasTag("BetterTagExplosion"))
		{
			this.HitEnemy(6);
		}
		if (coll.gameObject.CompareTag("LimitBorder") && !this.isDead)
		{
			// Crossing the LimitBorder applies a flat 10000 damage.
			this.HitEnemy(10000);
		}
	}

	/// <summary>
	/// Runs every physics step while the overlap lasts, so contact damage to the player repeats for
	/// as long as the two touch. Melee weapons, bouncing balls and arrows here are destroyed,
	/// unlike on entry, which keeps them from hitting again every frame.
	/// </summary>
	protected virtual void OnTriggerStay2D(Collider2D coll)
	{
		if (coll.gameObject.CompareTag("Bullet") && !this.isDead)
		{
			Bullet bullet = coll.gameObject.GetComponent<Bullet>();
			if (!bullet.isEnemyShot)
			{
				// Only the types listed here react during stay; rifles, reflecting weapons and the
				// sword have no case and act only on entry. Every case destroys the bullet, and
				// the bazooka plays no explosion sound here.
				switch (bullet.weaponType)
				{
				case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponShotGun:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponAssaultRiffle:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponGranadeLauncher:
				{
					BulletGranadeLauncher grenade = coll.gameObject.GetComponent<BulletGranadeLauncher>();
					grenade.Explode();
					break;
				}
				case PlayerWeapon.WeaponType.MSGranadeLauncherExplosion:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponArrowBow:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponAxe:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.GBPickupWeaponDevilFork:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				case PlayerWeapon.WeaponType.MSPickupWeaponMaceOne:
					bullet.Destroy();
					this.HitEnemy(bullet.damage);
					break;
				}
			}
		}
		if (coll.gameObject.CompareTag("Player") && !this.isDead)
		{
			PlayerController playerController = coll.GetComponent<PlayerController>();
			if (playerController != null)
			{
				playerController.DealDamage(this.damage, this.killedBy, this.angle);
			}
		}
	}

	public void HitEnemy(int damage)
	{
		// Range(0, 100) on ints returns 0 to 99, so 30 of 100 values qualify: a 30% chance that,
		// say, 4 becomes 8 while the pickup is active.
		if (PickupItemManager.Instance.doubleDamage && UnityEngine.Random.Range(0, 100) < 30)
		{
			damage *= 2;
			this.Hit(damage);
		}
		else
		{
			this.Hit(damage);
		}
	}

	/// <summary>
	/// Only levels 0 and 2 change anything; any other value leaves stats as they are. maxHP is
	/// rescaled before SetHealth is called.
	/// </summary>
	public void SetDifficult()
	{
		EnemyHealth enemyHealth = base.GetComponent<EnemyHealth>();
		int difficultyLevels = SettingsManager.Instance.DifficultyLevels;
		if (difficultyLevels != 0)
		{
			if (difficultyLevels == 2)
			{
				// Integer math: maxHP 10 becomes 15, currentHP 7 becomes 10, and Damage 3 becomes
				// 4.
				enemyHealth.maxHP += enemyHealth.maxHP / 2;
				enemyHealth.SetHealth(enemyHealth.currentHP + enemyHealth.currentHP / 2);
				this.Damage += this.Damage / 2;
			}
		}
		else
		{
			// Halving truncates: maxHP 15 becomes 7, currentHP 7 becomes 3, and Damage 1 gives 0,
			// which the setter turns into 1.
			enemyHealth.maxHP /= 2;
			enemyHealth.SetHealth(enemyHealth.currentHP / 2);
			this.Damage /= 2;
		}
	}

	/// <summary>
	/// Subclasses apply the final damage amount here; HitEnemy is the route that adds the
	/// double-damage roll.
	/// </summary>
	public abstract void Hit(int damage);
}
