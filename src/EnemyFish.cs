/*
 * Handles a fish enemy's facing, damage and death under Photon. Hit applies damage once per hit
 * window, and at zero health Dead runs directly when offline or as a buffered RPC on every client.
 * Dead moves the enemy to its dead tag and layer and plays effects. On the master, or when
 * offline, it also rolls a one-in-nine drop that DropPickupAmmo spawns over the network.
 */
using UnityEngine;

public class EnemyFish : EnemyMain {
	
	public override void FaceRight(){		
		if (player != null && !isDead) {		
			// Right half of the circle faces right, left half faces left; angles of exactly ±90
			// and 180 leave the facing unchanged.
			if(angle > 0 && angle < 90){
				facingRight = true;				
			}

			if(angle > 90 && angle < 180){
				facingRight = false;				
			}

			if(angle < -90 && angle > -180){
				facingRight = false;			
			}

			if(angle <= 0 && angle > -90){
				facingRight = true;				
			}

			if(facingRight){
				transform.eulerAngles = new Vector2(0, 0);
			}
			else{
				transform.eulerAngles = new Vector2(0, 180);
			}
		}
	}

	public override void SetFaceRight(bool facingRight){		
		if (player != null && !isDead) {
			this.facingRight = facingRight;

			if(facingRight){
				transform.eulerAngles = new Vector2(0, 0);
			}
			else{
				transform.eulerAngles = new Vector2(0, 180);
			}
		}
	}

	public override void Hit(int damage, float bulletAngle){		
		if (isDead == false && hited == false) {						
			// Once hited is set, both Hit overloads ignore later hits for as long as it stays set;
			// hitTime is reloaded from hitTimeReset each time a hit lands.
			hited = true;

			hitTime = hitTimeReset;
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
			AudioManager.Instance.PlayerHitted();
			
			if(enemyHealth != null){
				enemyHealth.Damage(damage);
			}

			if(enemyHealth.currentHP <= 0){
				if(PhotonNetwork.offlineMode){
					Dead(bulletAngle);
				}
				else{
					// AllBufferedViaServer routes the call through the server to all clients,
					// including this one, and buffers it so players who join later also see the
					// enemy dead.
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, new object[]{bulletAngle});
				}				
			}
		}
	}

	public override void Hit(int damage, float bulletAngle, PlayerController playerController){		
		if (isDead == false && hited == false) {
			hited = true;

			hitTime = hitTimeReset;
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
			AudioManager.Instance.PlayerHitted();
			
			if(enemyHealth != null){
				enemyHealth.Damage(damage);
			}
			
			if(enemyHealth.currentHP <= 0){
				if (PhotonNetwork.isMasterClient) {
					IncreasePlayerLevelPoint (playerController);
				}

				if(PhotonNetwork.offlineMode){
					Dead(bulletAngle);
				}
				else{
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, new object[]{bulletAngle});
				}				
			}
		}
	}

	public void IncreasePlayerLevelPoint(PlayerController playerController){		
		playerController.IncreasePlayerLevelPoint(levelPoint);
	}

	[PunRPC]
	public override void Dead(float bulletAngle){		
		isDead = true;

		animator.SetTrigger("Dead");
		
		this.gameObject.tag = "EnemyDead";

		// Layer 11 is set on the enemy and on its separate collider object, because changing only
		// one would leave the other on its old layer.
		this.gameObject.layer = 11;
		enemyCollider.layer = 11;

		miniMap.SetActive(false);
		
		InstantiateBlood();

		AudioManager.Instance.EnemyShovelEyeDead();

		if(spriteShape != null){		
			spriteShape.SetActive(true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
		}

		if (PhotonNetwork.offlineMode) {
			// Integer Random.Range excludes the maximum, so each roll gives 0 to 8: a drop happens
			// one time in nine, and a second roll picks its type.
			if (Random.Range (0, 9) == 0) {
				DropItem(Random.Range (0, 9));
			}
		} else {
			if (PhotonNetwork.isMasterClient && Random.Range (0, 9) == 0) {
				DropItem(Random.Range (0, 9));
			}
		}
	}

	public void DropItem(int typeOfItem){
		DropPickupAmmo (typeOfItem);
	}

	private void DropPickupAmmo(int typeOfItem){
		if (PhotonNetwork.isMasterClient) {
			// Type 0 spawns first aid and types 1 to 8 spawn ammo, at the enemy's position with z
			// set to 0.
			if (typeOfItem == 0) {
				PhotonNetwork.Instantiate ("GBPickupFirstAid", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate ("GBPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}
}
