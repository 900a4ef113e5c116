/*
 * First boss built on EnemyMain. Facing and hit handling follow the same flow as the other
 * enemies, but death runs a long explosion sequence and then removes the boss. Dead runs on every
 * client through the buffered RPC and destroys the weapon object. In an offline game or on the
 * master, it also starts ExplosionEffect for everyone and schedules delayed first aid or ammo
 * drops around the body. ExplosionEffect spawns effects and holes on each client and ends with the
 * master destroying the networked object.
 */
using UnityEngine;
using System.Collections;

public class GBEnemyBossOne : EnemyMain {

	public GameObject weapon;

	public override void FaceRight() {
		if (player != null && !isDead) {
			// Exactly 90, 180 and -90 match no branch, so the previous facing is kept.
			if (angle > 0 && angle < 90) {
				facingRight = true;
			}
			if (angle > 90 && angle < 180) {
				facingRight = false;
			}
			if (angle < -90 && angle > -180) {
				facingRight = false;
			}
			if (angle <= 0 && angle > -90) {
				facingRight = true;
			}

			if (facingRight) {
				transform.eulerAngles = new Vector2(0, 0);
			} else {
				transform.eulerAngles = new Vector2(0, 180);
			}
		}
	}

	public override void SetFaceRight(bool facingRight) {
		if (player != null && !isDead) {
			this.facingRight = facingRight;

			if (facingRight) {
				transform.eulerAngles = new Vector2(0, 0);
			} else {
				transform.eulerAngles = new Vector2(0, 180);
			}
		}
	}

	public override void Hit(int damage, float bulletAngle) {
		if (!isDead && !hited) {
			// hited blocks repeat hits while it is set. Damage is applied before the HP check, so
			// the killing hit itself triggers death.
			hited = true;
			hitTime = hitTimeReset;

			FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);

			AudioManager.Instance.PlayerHitted ();

			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}

			if (enemyHealth.currentHP <= 0) {
				//MAKE ENEMY DIE



				if (PhotonNetwork.offlineMode) {
					Dead (bulletAngle);
				}
				else {
					// The RPC is buffered through the server, so players who join after the kill
					// still receive Dead.
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public override void Hit(int damage, float bulletAngle, PlayerController playerController) {
		if (!isDead && !hited) {
			hited = true;
			hitTime = hitTimeReset;
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
			
			AudioManager.Instance.PlayerHitted ();
			
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			
			if (enemyHealth.currentHP <= 0) {
				//MAKE ENEMY DIE

				if (PhotonNetwork.isMasterClient) {
					IncreasePlayerLevelPoint(playerController);
				}

				if (PhotonNetwork.offlineMode) {
					Dead (bulletAngle);
				}
				else {
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public void IncreasePlayerLevelPoint(PlayerController playerController) {
		playerController.IncreasePlayerLevelPoint (levelPoint);
	}

	[PunRPC]
	public override void Dead(float bulletAngle) {
		isDead = true;

		// Set Animation
		animator.SetTrigger("Dead");
		
		// Set Tag of Game Object
		gameObject.tag = "EnemyDead";
		
		// Set General Objects Layer
		gameObject.layer = 11;
		enemyCollider.layer = 11;
		miniMap.SetActive(false);
		
		// Each client destroys the weapon object right away, before the explosion sequence starts.
		Destroy(weapon);

		if (spriteShape != null) {
			spriteShape.SetActive(true);
			
			spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
		}


		if (PhotonNetwork.offlineMode) {
			StartCoroutine(ExplosionEffect());
			
			// Each drop goes to a point within 2 units of the body on both axes, and its type is 0
			// for first aid or 1 for ammo.
			for (int i = 0; i < Random.Range (2, 4); i ++) {
				StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
			}
		}
		else {
			if (PhotonNetwork.isMasterClient) {
				// Sent to all clients without buffering, so each client plays the flashes, sounds
				// and camera shake locally.
				photonView.RPC("ExplosionEffect", PhotonTargets.All);
				
				for (int i = 0; i < Random.Range (2, 4); i ++) {
					StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
				}
			}
		}
	}
	
	[PunRPC]
	IEnumerator ExplosionEffect() {
		FlashingObject.Instance.MakeObjectFlashSprite(sprite, 400, 0.025f, 1);
		
		// 33 rounds with waits of 0.08 to 0.1 s last roughly 2.6 to 3.3 s.
		for (int i = 0; i < 33; i ++) {
			AudioManager.Instance.Explosion ();
			
			Vector2 pos = new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f));
			
			// Each explosion sprite is spawned at the centre and then moved to a random point in a
			// box 7 units wide and 5 tall around it. The light and particles stay at the centre.
			GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
			explosion.transform.position = pos;
			
			if (SettingsManager.Instance.ExplosionLight == 1) {
				GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
				explosionPointLight.transform.position = transform.position;
			}

			GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
			explosionParticleSystem.transform.position = transform.position;
			
			CameraFollow.Instance.ShakeCameraExplosion();
			
			// The hole gets its own random point, drawn apart from the explosion's, so holes and
			// explosions do not line up.
			InstantiateExplosionHole(new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f)));
			
			yield return new WaitForSeconds(Random.Range(0.08f, 0.1f));
		}
		
		// PhotonNetwork.Destroy is allowed only for the owner or master, so the master removes it.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy(gameObject);
		}
	}

	IEnumerator DropItem(int typeOfItem, Vector2 position) {
		float timeToDrop = 2f;
		
		// The 2 s wait is shorter than the at least 2.6 s explosion loop, so the pickup is created
		// before the master destroys the boss, which also stops this coroutine.
		yield return new WaitForSeconds(timeToDrop);

		if (typeOfItem == 0) {
			DropPickupItem(typeOfItem, position);
		}
		else {
			DropPickupItem(typeOfItem, position);
		}
	}

	void DropPickupItem(int typeOfItem, Vector2 position) {
		if (typeOfItem == 0) {
			if (PhotonNetwork.isMasterClient) {
				PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
			}
		}
		else {
			if (PhotonNetwork.isMasterClient) {
				PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
			}
		}
	}

	[PunRPC]
	public void InstantiateExplosionHole(Vector2 position) {
		// Loaded from Resources by name and instantiated locally on each client, not through
		// PhotonNetwork.
		Instantiate(Resources.Load("MSExplosionHole"), position, Quaternion.identity);
	}
}
