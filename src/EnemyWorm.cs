/*
 * Worm enemy built on EnemyMain, overriding facing, hit handling and death. Both Hit overloads
 * apply damage once per cooldown and, online, announce death through the buffered Dead RPC; the
 * overload given a PlayerController also awards level points on the master. Dead runs on every
 * client and leaves the drop roll to the master or the offline game.
 */
using UnityEngine;
using System;

public class EnemyWorm : EnemyMain {
	public override void FaceRight() {
		if (player != null && !isDead) {
			// Exact angles of 90, 180 and -90 leave facingRight unchanged.
			if (angle > 0f && angle <90.0f) {facingRight = true;}
			if (angle > 90.0f && angle <180.0f) {facingRight = false;}
			if (angle < -90.0f && angle >-180.0f) {facingRight = false;}
			if (angle <= 0.0f && angle >-90.0f) {facingRight = true;}
			if (facingRight) {
				transform.eulerAngles = new Vector2 (0,0);
			} else {
				transform.eulerAngles = new Vector2 (0,180);
			}
		}
	}

	/// <summary>
	/// Forces a facing, ignored when there is no target or the worm is dead.
	/// </summary>
	public override void SetFaceRight(bool facingRight) {
		if (player != null && !isDead) {
			this.facingRight = facingRight;
			if (facingRight) {
				transform.eulerAngles = new Vector2 (0,0);
			} else {
				transform.eulerAngles = new Vector2 (0,180);
			}
		}
	}

	/// <summary>
	/// The hited flag blocks further hits until the base class cooldown clears it.
	/// </summary>
	public override void Hit(int damage, float bulletAngle) {
		if (!isDead && !hited) {
			hited = true;
			hitTime = hitTimeReset;			
			FlashingObject.Instance.MakeObjectFlashSprite (sprite, 6, 0.025f, 0);
			AudioManager.Instance.PlayerHitted ();
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				if (PhotonNetwork.offlineMode) {
					Dead(bulletAngle);
				} else {
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public override void Hit(int damage, float bulletAngle, PlayerController playerController) {
		if (!isDead && !hited) {
			hited = true;
			hitTime = hitTimeReset;			
			FlashingObject.Instance.MakeObjectFlashSprite (sprite, 6, 0.025f, 0);
			AudioManager.Instance.PlayerHitted ();
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				// Points are awarded once, on the master, before death is broadcast.
				if (PhotonNetwork.isMasterClient) {
					IncreasePlayerLevelPoint(playerController);
				}
				if (PhotonNetwork.offlineMode) {
					Dead(bulletAngle);
				} else {
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public void IncreasePlayerLevelPoint(PlayerController playerController) {
		playerController.IncreasePlayerLevelPoint(levelPoint);
	}

	[PunRPC]
	public override void Dead(float bulletAngle) {
		isDead = true;
		animator.SetTrigger ("Dead");
		this.gameObject.tag = "EnemyDead";
		this.gameObject.layer = 11;
		enemyCollider.layer = 11;
		miniMap.SetActive(false);
		InstantiateBlood ();
		AudioManager.Instance.EnemyShovelEyeDead ();
		if (PhotonNetwork.offlineMode) {
			// A drop happens on a 1 in 9 roll, and the item roll makes it first aid 1 time in 9,
			// otherwise ammo: first aid overall is 1 in 81, ammo 8 in 81.
			if (UnityEngine.Random.Range (0, 9) == 0) {
				DropItem (UnityEngine.Random.Range(0,9));
			}
		} else {
			if (PhotonNetwork.isMasterClient) {
				if (UnityEngine.Random.Range (0, 9) == 0) {
					DropItem (UnityEngine.Random.Range(0,9));
				}
			}
		}
	}

	public void DropItem(int typeOfItem) {
		DropPickupItem(typeOfItem);
	}

	private void DropPickupItem(int typeOfItem){
		// Checked again here so a call on a non-master client spawns nothing.
		if (PhotonNetwork.isMasterClient) {
			if (typeOfItem == 0) {
				PhotonNetwork.Instantiate ("MSPickupFirstAid", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate ("MSPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}

	private void DropPickupMoney(){
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Instantiate ("MSPickupMoney", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
	}
}
