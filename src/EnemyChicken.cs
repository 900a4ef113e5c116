/*
 * Chicken enemy built on EnemyMain: it turns its sprite toward the player, applies hits and runs
 * the death sequence. A killing hit calls Dead directly in an offline game; online it sends Dead
 * as an RPC buffered through the server, so every client runs the death, including players who
 * join later. Loot is rolled inside Dead, but only in an offline game or on the master client, so
 * the drop is rolled by one client and not by each.
 */
using UnityEngine;

public class EnemyChicken : EnemyMain {
	
	public override void FaceRight() {
		if (player != null && !isDead) {
			// Maps angle to a side: 45 gives right, 135 and -135 give left, and 0 and -45 give
			// right. Exactly 90, 180, -90 or -180 pass none of the tests, so the last facing
			// stays.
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
				// Facing left is a 180 degree turn about Y, which mirrors the sprite.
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
			// hited is set first, so later hits do nothing while it stays set; hitTime is reloaded
			// from hitTimeReset.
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
		
		InstantiateBlood ();
		
		AudioManager.Instance.EnemyShovelEyeDead ();
		
		if (spriteShape != null) {
			spriteShape.SetActive(true);
			
			spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
		}
		
		if (PhotonNetwork.offlineMode) {
			// Integer Random.Range leaves out its upper bound, so this gives a 1 in 9 chance of a
			// drop.
			if (Random.Range(0, 9) == 0) {
				DropItem (Random.Range(0, 9));
			}
		}
		else {
			if (PhotonNetwork.isMasterClient) {
				if (Random.Range(0, 9) == 0) {
					DropItem (Random.Range(0, 9));
				}
			}
		}
	}

	public void DropItem(int typeOfItem) {
		DropPickupItem(typeOfItem);
	}
	
	void DropPickupItem(int typeOfItem) {
		if (PhotonNetwork.isMasterClient) {
			if (typeOfItem == 0) {
				PhotonNetwork.Instantiate("HSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			}
			else {
				PhotonNetwork.Instantiate("HSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			}
		}
	}
}
