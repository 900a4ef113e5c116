/*
 * Turns a destructible map tile into a trigger that reacts to three kinds of contact: boss
 * enemies, bullets and objects tagged as explosions. For a bullet, it plays a ricochet sound, runs
 * a first switch on the weapon type for impact effects and bullet removal, then a second switch
 * that decides whether the tile breaks. That second switch depends on whether the shot came from
 * an enemy. Every destruction path goes through DestroyMapBorder, which hands the stored grid
 * index and exploded sprites to whichever map generator singleton exists. All of this applies only
 * while canBeDestroyed is true.
 */
using UnityEngine;
using BetterTags;

public class MapBorder : MonoBehaviour 
{
	/// <summary>
	/// Grid coordinates handed unchanged to ExplodeTile, so they must match this tile's cell in the
	/// active generator's grid.
	/// </summary>
	public int indexX;
	public int indexY;
	/// <summary>
	/// Gates every destruction path; when false, bullets still ricochet and spawn impact effects
	/// but the tile is never exploded.
	/// </summary>
	public bool canBeDestroyed;
	
	/// <summary>
	/// Both sprites are passed as they are to the generator's ExplodeTile call.
	/// </summary>
	public Sprite spriteGroundExploded;
	public Sprite spriteGroundExplodedBorder;
	
	/// <summary>
	/// The boss, bullet and explosion-tag checks are separate ifs rather than else-ifs, so the tag
	/// check also runs after a bullet or boss check.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
	{
			// Boss body contact breaks the tile directly, independent of any weapon type.
			if(coll.gameObject.CompareTag("EnemyLiveBoss") && canBeDestroyed == true)
			{
				DestroyMapBorder();
				AudioManager.Instance.Explosion();
			}
			if(coll.gameObject.CompareTag("Bullet"))
    		{
    			// A Bullet-tagged object without a Bullet component would leave this null and fail
    			// at the weaponType switch below.
    			Bullet bullet = coll.gameObject.GetComponent<Bullet>();
				GameObject go = null;

				
				// Plays for every bullet before its weapon is known, so a rocket hit also gets
				// this sound on top of its explosion sound.
				AudioManager.Instance.BulletRicochet();
				
				// The first switch handles visuals only: most weapons remove the bullet and leave
				// an MSShootImpact at its position; breaking the tile is decided afterwards.
				switch(bullet.weaponType)
		        {
		        
		            case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
		            
		                bullet.Destroy();
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
		            
		                bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
		            
						bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            // Bouncing ball, shotgun and grenade launcher shots get no impact effect here
		            // and their bullet is not destroyed by this switch.
		            case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
		            break;
		            
		            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
		            
				        bullet.Destroy();
		         
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            // Each spawn overwrites go, which is only used to place the object just
		            // spawned; the camera shake makes this the heaviest impact of any weapon.
		            case PlayerWeapon.WeaponType.MSRocketLauncher:
		            
		            	AudioManager.Instance.Explosion();
		            	
						go = TrashMan.spawn(TrashMan.instance.MSExplosion, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
						
						// Only a setting value of exactly 1 adds the point light; any other value
						// skips it.
						if(SettingsManager.Instance.ExplosionLight == 1)
						{
							go = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, bullet.transform.position, Quaternion.identity);
							go.transform.position = bullet.transform.position;
						}
						
						go = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
						
						CameraFollow.Instance.ShakeCameraExplosion();
		            	// apagar bala
		            	bullet.Destroy();
		            break;
		            
		            case PlayerWeapon.WeaponType.MSPickupWeaponShotGun:
		            break;
		            
		            case PlayerWeapon.WeaponType.MSPickupWeaponAssaultRiffle:
		            
				        bullet.Destroy();
		         
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            case PlayerWeapon.WeaponType.MSPickupWeaponGranadeLauncher:
		            break;
		            
		            case PlayerWeapon.WeaponType.GBEnemyBoss01BulletWeapon:
		            
				        bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            case PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo:
		            	
				        bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		         
		            case PlayerWeapon.WeaponType.GBPickupWeaponArrowBow:
		            
                        bullet.Destroy();
		                
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		         
		            case PlayerWeapon.WeaponType.GBPickupWeaponDevilFork:

                        bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            case PlayerWeapon.WeaponType.HSPickupWeaponRifle:
		            
				        bullet.Destroy();
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            // The reflecting rifle leaves an impact mark but its bullet is not destroyed
		            // here, so it keeps flying.
		            case PlayerWeapon.WeaponType.HSPickupWeaponRiffleReflect:
						
						go = TrashMan.spawn(TrashMan.instance.MSShootImpact, bullet.transform.position, Quaternion.identity);
						go.transform.position = bullet.transform.position;
		            break;
		            
		            // Any weapon type not listed gets only the ricochet sound.
		            default:
		            break;
		            
	         	}
	         	
	         	// Player shots break the tile only for the bazooka, bouncing ball, rocket launcher
	         	// and grenade-launcher explosion types; every other listed case does nothing.
	         	if(bullet.isEnemyShot == false && canBeDestroyed == true)
	         	{
	         		switch(bullet.weaponType)
	         		{
	         			
				            case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
				        	break;
				        	
				            case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
								DestroyMapBorder();
								AudioManager.Instance.BulletBazookaExplosion();
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
								DestroyMapBorder();
								AudioManager.Instance.Explosion();
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSRocketLauncher:
								DestroyMapBorder();
								AudioManager.Instance.Explosion();
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponShotGun:
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponAssaultRiffle:
				        	break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponGranadeLauncher:
	         					if(bullet.weaponType == PlayerWeapon.WeaponType.MSGranadeLauncherExplosion)
	         					{
	         						DestroyMapBorder();
									AudioManager.Instance.Explosion();
	         					}
	         					
				        	break;
				            // The grenade launcher's explosion has its own weapon type, and that
				            // type breaks the tile here.
				            case PlayerWeapon.WeaponType.MSGranadeLauncherExplosion:
	         						DestroyMapBorder();
									AudioManager.Instance.Explosion();
	         					
				        	break;
				            case PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo:
				        	break;
				         
				            case PlayerWeapon.WeaponType.GBPickupWeaponArrowBow:
				            break;
				         
				            case PlayerWeapon.WeaponType.GBPickupWeaponAxe:
				            break;
				         
				            case PlayerWeapon.WeaponType.GBPickupWeaponDevilFork:
				            break;
				            
				            case PlayerWeapon.WeaponType.MSPickupWeaponMaceOne:
				            break;
				            
				            case PlayerWeapon.WeaponType.HSPickupWeaponRifle:
				            break;
				            
				            case PlayerWeapon.WeaponType.HSPickupWeaponRiffleReflect:
				            break;
	         		}
	         	}
	         	
	         	// Enemy shots break the tile only for the rocket launcher and the first boss's
	         	// bullet; the enemy rocket plays the bazooka explosion sound, unlike the player's
	         	// rocket.
	         	if(bullet.isEnemyShot == true && canBeDestroyed == true)
	         	{
	         		switch(bullet.weaponType)
	         		{
				            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGun:
				            break;
				        	
				            case PlayerWeapon.WeaponType.GBPickupWeaponBazooka:
				            break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponBouncingBall:
				            break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponRevolver:
				            break;
				        	
				            case PlayerWeapon.WeaponType.MSPickupWeaponMachineGunTwo:
				            break;
				        	
				            case PlayerWeapon.WeaponType.MSRocketLauncher:
				            	DestroyMapBorder();
				            	AudioManager.Instance.BulletBazookaExplosion();
				            break;
				        	case PlayerWeapon.WeaponType.GBEnemyBoss01BulletWeapon:
				        		DestroyMapBorder();
				        		AudioManager.Instance.Explosion();
				        	break;
				        	
				            case PlayerWeapon.WeaponType.GBPickupWeaponDevilFork:
				            break;
				            
				            case PlayerWeapon.WeaponType.HSPickupWeaponRifle:
				            break;
				            
				            case PlayerWeapon.WeaponType.HSPickupWeaponRiffleReflect:
				            break;
	         		}
	         	}
         	}
         	
		// Objects carrying a BetterTags Tag component are checked for the explosion tag, even if
		// they were also handled as a bullet above.
		if(coll.gameObject.GetComponent<Tag>() != null)
		{
			if(coll.gameObject.GetComponent<Tag>().HasTag("BetterTagExplosion") && canBeDestroyed == true)
			{
				// Invoke looks the method up by its string name, so it must stay in step with
				// DestroyMapBorder. The random 0.01 to 0.3 second delay staggers the tiles caught
				// by the same explosion.
				Invoke("DestroyMapBorder", UnityEngine.Random.Range(0.01f, 0.3f));
			}
		}
	}
	
	/// <summary>
	/// Rotates the bullet's rigidbody to face its direction of travel without changing its
	/// velocity. For example, velocity (0, 5) gives Atan2 of 90 degrees, and (-3, 0) gives 180.
	/// </summary>
	public void ReflectBullet(Bullet bullet, Collider2D coll)
	{
	    Vector3 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
	    float rotation = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
	    bullet.GetComponent<Rigidbody2D>().MoveRotation(rotation);
	}
	
	/// <summary>
	/// The generators are tried in a fixed order: cave, then random, then dungeon. Only the first
	/// non-null Instance gets the call, so if cave and dungeon both exist only cave explodes the
	/// tile. With none present, nothing happens.
	/// </summary>
	public void DestroyMapBorder()
	{
		if(MapGeneratorCave.Instance != null)
		{
			MapGeneratorCave.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
		}
		else if(MapGeneratorRandom.Instance != null)
		{
			MapGeneratorRandom.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
		}
		else if(MapGeneratorDungeon.Instance != null)
		{
			MapGeneratorDungeon.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
		}
	}
}
