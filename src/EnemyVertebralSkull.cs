/*
 * Drives a networked enemy that wanders, chases the nearest player and fires spread bursts at it.
 * On the master client, Update picks the target, moves the body and schedules bursts, while the
 * ChangeBehaviour coroutine cycles random idle, wander and chase states that Update reads through
 * currentState, inputX and inputY. The target position is streamed to other clients in
 * SerializeState and pushed every frame to the weapon, so it aims on every client. Hits lower the
 * parent EnemyHealth, and death is applied through the Dead RPC on all clients, with knockback and
 * item drops left to the master or the offline game.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Collections;
using System.Collections.Generic;

public class EnemyVertebralSkull : Enemy {
	int enemiesLive = 1;
	bool invokedDestroy = false;
	SpriteRenderer sprite;
	/// <summary>
	/// Component x sets the chase speed in units per second, and both components scale the wander
	/// inputs, so inputs (0.5, -0.25) give a body velocity of (1, -0.5).
	/// </summary>
	public Vector2 velocity = new Vector2(2f,2f);
	Vector2 movement;
	float inputX;
	float inputY;
	Rigidbody2D enemyRigidbody2D;
	Vector3 vectorToTarget;
	float angle;
	EnemyHealth enemyHealth;
	bool invokedDead = false;
	bool facingRight = true;

	/// <summary>
	/// Countdown for the hit cooldown: while hited is set, Hit does nothing until Update brings
	/// this to zero, so with 0.08 s a second bullet arriving 50 ms after the first does no damage.
	/// </summary>
	float hitTime = 0.080f;
	float hitTimeReset = 0.080f;
	bool hited = false;

	Animator animator;
	GameObject player;
	int currentState = 0;

	bool isVisible = false;

	public GameObject enemyCollider;

	/// <summary>
	/// Seconds since the last shooting decision; a burst or retarget happens once this reaches
	/// elapsedTimeToShootReset, which starts at 5 s and is then redrawn between 4 and 8 s.
	/// </summary>
	float elapsedTimeToShoot = 0.0f;
	float elapsedTimeToShootReset = 5.0f;
	public EnemyVertebralSkullWeapon enemyVertebralSkullWeapon;

	float elapsedTime = 0f;
	float elapsedTimeReset;

	/// <summary>
	/// Target position, written on the master in Update and received by the other clients through
	/// SerializeState.
	/// </summary>
	public Vector3 playerPosition;

	public GameObject shadow;
	public GameObject miniMap;

	Coroutine changeBehaviourCoroutine;

	void Awake() {
		enemyRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
		// Health lives on a parent object, so it is looked up upward; Start and Update read it
		// without a null check.
		enemyHealth = GetComponentInParent<EnemyHealth>();
	}

	void Start () {
		if (enemyHealth.currentHP > 0) {
			InstantiatePointLight ();
		}
		// Only the master runs the state loop, matching Update, which does all targeting and
		// movement on the master alone.
		if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0) {
			changeBehaviourCoroutine = StartCoroutine (ChangeBehaviour ());
		}
	}

	/// <summary>
	/// Invoke calls this parameterless method by name; the inner Destroy(gameObject) resolves to
	/// UnityEngine.Object.Destroy because it passes an argument. Online, PhotonNetwork.Destroy
	/// removes the object for every client.
	/// </summary>
	void Destroy () {
		if (PhotonNetwork.offlineMode) {
			Destroy (gameObject);
		} else {
			PhotonNetwork.Destroy(gameObject);
		}
	}

	public void InstantiatePointLight() {	 
		// The light is a separate object that follows this enemy through FollowGO rather than a
		// child of it.
		GameObject pointLight = Instantiate(Resources.Load ("MSEnemyGhostHumanPointLightFollow"), transform.position, Quaternion.identity) as GameObject;
		pointLight.GetComponent<FollowGO> ().objectToFollow = this.gameObject;
	}

	void Update () {
		// Runs on every client before the master check; invokedDead limits it to one pass, and
		// stopping the coroutine freezes the current state.
		if (enemyHealth.currentHP <= 0 && !invokedDead) {
			invokedDead = true;
			isDead = true;
			animator.SetTrigger ("Dead");
			this.gameObject.tag = "EnemyDead";
			enemyCollider.layer = 11;
			if (changeBehaviourCoroutine != null) {
				StopCoroutine(changeBehaviourCoroutine);
			}
		}

		// Done before the master-only return so the weapon aims at the streamed target on every
		// client.
		enemyVertebralSkullWeapon.playerPosition = playerPosition;

		hitTime -= Time.deltaTime;
		if (hited && hitTime <= 0) {
			hited = false;
		}
			
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		// Once the game reports no live enemies, the object is removed six seconds later;
		// invokedDestroy stops this being scheduled again every frame.
		if (GameManager.Instance.enemiesLive == 0 && !invokedDestroy) {
			invokedDestroy = true;
			Invoke ("Destroy", 6);
		}

		// With no target yet, one is searched for this frame and the position refresh waits until
		// the next frame.
		if (player == null) {
			ChoosePlayerTarget();
		} else {
			playerPosition = player.transform.position;
		}

		if (GetComponent<Renderer>().IsVisibleFrom(Camera.main)) {
			isVisible = true;
		}
		else {
			isVisible = false;
		}

		// Keeps the enemy inside the level bounds held by Limits, overriding any movement that
		// pushed it out.
		transform.position = new Vector2(Mathf.Clamp(this.transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(this.transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));

		if (!isDead && player != null) {
			vectorToTarget = player.transform.position - transform.position;
			// Angle to the target in degrees, from -180 to 180; FaceRight and the death knockback
			// both use it.
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			FaceRight ();

			// In the chase state the transform is moved directly, so the rigidbody velocity is
			// zeroed to avoid a second motion; in idle both inputs are zero, so the velocity is
			// zero as well.
			if (currentState == 2) {
				ChasePlayer();
				movement = Vector2.zero;
			}
			else {
				movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
			}

			enemyRigidbody2D.velocity = movement;

			elapsedTimeToShoot += Time.deltaTime;

			// A burst needs the target within 8 units, alive, the timer elapsed and a clear line
			// of sight. In range but hidden, nothing resets, so the test repeats each frame until
			// the view clears.
			if (GetDistance(player, gameObject) <= 8.0f && !player.GetComponent<PlayerController>().isDead && elapsedTimeToShoot >= elapsedTimeToShootReset
				&& RaycastingCurrentPlayer()) {
				ChoosePlayerTarget();
				elapsedTimeToShoot = 0.0f;
				elapsedTimeToShootReset = UnityEngine.Random.Range(4.0f,8.0f);
				// The tick count is sent as the seed, so every receiver of the RPC builds its
				// spread generator from the same value.
				string seed = Environment.TickCount.ToString();
				if (PhotonNetwork.offlineMode) {
					// The burst has 15 to 19 bullets, since the integer Range excludes its upper
					// bound.
					StartCoroutine(AttackAngleMachineGun(UnityEngine.Random.Range(15,20),seed));
				} else {
					photonView.RPC("AttackAngleMachineGun", PhotonTargets.All, UnityEngine.Random.Range(15,20),seed);
				}
			} else if (GetDistance(player, gameObject) > 8.0f && !player.GetComponent<PlayerController>().isDead && elapsedTimeToShoot >= elapsedTimeToShootReset) {
				ChoosePlayerTarget();
				elapsedTimeToShoot = 0.0f;
				elapsedTimeToShootReset = UnityEngine.Random.Range(4.0f,8.0f);
			}
		}

		if (isDead) {
			movement = Vector2.zero;
		}
	}

	[PunRPC]
	IEnumerator AttackAngleMachineGun(int bulletCount, string seed){
		// Next(-15, 15) yields offsets from -15 to 14 degrees. After death the loop stops
		// yielding, so the remaining iterations finish at once without firing; 19 bullets at 0.05
		// s each take about 0.95 s.
		System.Random pseudoRandom = new System.Random (seed.GetHashCode());
		for (int i = 0; i < bulletCount; i++) {
			if (!isDead) {
				enemyVertebralSkullWeapon.Attack (pseudoRandom.Next (-15, 15));				
				yield return new WaitForSeconds(0.05f);
			}
		}
	}

	/// <summary>
	/// Picks the tagged player nearest to this enemy; on a tie the earlier one in the array wins
	/// because the comparison is strict. With no players found, the current target is kept, even if
	/// it is null.
	/// </summary>
	public void ChoosePlayerTarget() {
		float nearestDistance = 0.0f;
		float distance = 0.0f;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if (players.Length > 1) {
			player = players[0];
			nearestDistance = GetDistance(gameObject, players[0]);
			for (int i = 1; i < players.Length; i++) {
				distance = GetDistance (gameObject, players [i]);
				if (distance < nearestDistance) {
					nearestDistance = distance;
					player = players[i];
				}
			}
		} else if (players.Length == 1) {
			player = players[0];
		}
	}

	/// <summary>
	/// Moves toward the target at velocity.x units per second along the direction Update computed
	/// this frame. Adventure modes chase only within 8 units, survival modes chase at any range,
	/// and any other mode does not move.
	/// </summary>
	public void ChasePlayer() {
		switch (GameManager.Instance.gameModeType) {
		case GameManager.GameModeType.MSAdventure:
			if (GetDistance (gameObject, player) <= 8.0f) {
				transform.position +=vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		case GameManager.GameModeType.GBAdventure:
			if (GetDistance (gameObject, player) <= 8.0f) {
				transform.position +=vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		case GameManager.GameModeType.SurvivalMS:
			transform.position +=vectorToTarget.normalized * velocity.x * Time.deltaTime;
			break;
		case GameManager.GameModeType.SurvivalGB:
			transform.position +=vectorToTarget.normalized * velocity.x * Time.deltaTime;
			break;
		}
	}

	/// <summary>
	/// Returns 0 when either object is missing, so a missing target passes every range check, such
	/// as the 9-unit test in ChangeBehaviour.
	/// </summary>
	float GetDistance(GameObject first, GameObject second) {
		if (first == null || second == null) {
			return 0;
		}
		return Vector2.Distance(first.transform.position, second.transform.position);
	}

	/// <summary>
	/// Master-only loop that sets currentState and the wander inputs read by Update. It opens with
	/// 4 to 5 s idle; survival modes then add 5 to 10 s in state 1 with both inputs still zero, so
	/// the walking animation plays without velocity.
	/// </summary>
	IEnumerator ChangeBehaviour () {
		ChoosePlayerTarget();
		inputX = 0;
		inputY = 0;
		animator.SetTrigger ("Idle");
		yield return new WaitForSeconds(UnityEngine.Random.Range(4.0f,5.0f));
		if (GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalMS || GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalGB) {
			currentState = 1;
			animator.SetTrigger ("Walking");
			yield return new WaitForSeconds(UnityEngine.Random.Range(5.0f,10.0f));
		}
		while (true) {
			// Within 9 units the draw is 0, 1 or 2; farther away it is 0 or 1, so chasing (state
			// 2) only starts near a target.
			if (GetDistance (gameObject, player) <= 9.0f) {
				currentState = UnityEngine.Random.Range(0,3);
			} else {
				currentState = UnityEngine.Random.Range(0,2);
			}
			switch (currentState) {
			case 0:
				inputX = 0;
				inputY = 0;
				animator.SetTrigger ("Idle");
				ChoosePlayerTarget();
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 1.0f));
				break;
			case 1:
				// Random direction and strength per axis, each from -1 to 1, scaled by velocity in
				// Update.
				inputX = UnityEngine.Random.Range(-1.0f,1.0f);
				inputY = UnityEngine.Random.Range(-1.0f,1.0f);
				animator.SetTrigger ("Walking");
				ChoosePlayerTarget();
				yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 3.0f));
				break;
			case 2:
				ChoosePlayerTarget();
				animator.SetTrigger ("Walking");
				yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 5.0f));
				break;
			}
		}
	}

	/// <summary>
	/// Damage is applied locally; the death RPC is buffered via the server, so clients joining
	/// later also see the enemy dead.
	/// </summary>
	public override void Hit(int damage) {
		if (!isDead && !hited) {
			hited = true;
			hitTime = hitTimeReset;			
			FlashingObject.Instance.MakeObjectFlashSprite (sprite, 6, 0.025f, 0);
			AudioManager.Instance.PlayerHitted ();
			enemyHealth = GetComponentInParent<EnemyHealth> ();
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				if (PhotonNetwork.offlineMode) {
					Dead();
				} else {
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
				}
			}
		}
	}

	[PunRPC]
	public void Dead() {
		isDead = true;
		animator.SetTrigger ("Dead");
		this.gameObject.tag = "EnemyDead";
		enemyCollider.layer = 11;
		shadow.transform.localPosition = new Vector2(0, 0.2f);		
		miniMap.SetActive(false);
		if (changeBehaviourCoroutine != null) {
			StopCoroutine(changeBehaviourCoroutine);
		}
		if (enemyVertebralSkullWeapon != null) {
			Destroy (enemyVertebralSkullWeapon.gameObject);
		}
		InstantiateBlood ();
		AudioManager.Instance.EnemyShovelEyeDead ();
		if (PhotonNetwork.offlineMode) {
			// The force runs against the last aim angle, pushing the body away from the target: at
			// angle 0 (target to the right) it is (-500, 0).
			KnockBack (angle, 500);
			if (UnityEngine.Random.Range (0, 5) == 0) {
				DropItem ();
			}
		} else {
			if (PhotonNetwork.isMasterClient) {
				KnockBack (angle, 500);
				if (UnityEngine.Random.Range (0, 5) == 0) {
					DropItem ();
				}
			}
		}
	}

	/// <summary>
	/// Half the time plays an explosion with pooled effects, an optional light, camera shake and a
	/// crater; otherwise it leaves blood.
	/// </summary>
	public void ExplosionOrBlood() {
		bool explosion = false;

		if (UnityEngine.Random.Range(0,2) == 0) { explosion = true;}
		if (explosion) {
			AudioManager.Instance.Explosion ();
			GameObject explosionObject = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
			explosionObject.transform.position = transform.position;
			if (SettingsManager.Instance.ExplosionLight == 1) {
				GameObject explosionPointLight = TrashMan.spawn (TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
				explosionPointLight.transform.position = transform.position;
			}
			GameObject explosionGameEffect = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
			explosionGameEffect.transform.position = transform.position;

			CameraFollow.Instance.ShakeCameraExplosion();
			InstantiateExplosionHole();
		} else {
			InstantiateBlood();
		}
	}

	/// <summary>
	/// Checks each player: one with 3 or fewer rounds on a non-Gun weapon adds an ammo pickup, one
	/// with health 1 or less adds a first aid kit, so several players can cause several pickups.
	/// </summary>
	public void DropItem() {
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject playerObject in players) {
			PlayerWeapon playerWeapon = playerObject.GetComponentInChildren<PlayerWeapon>();
			if (playerWeapon != null) {
				if (playerWeapon.CurrentAmmo <= 3 && playerWeapon.weaponType != PlayerWeapon.WeaponType.Gun) {
					DropPickupAmmo();
				}
			}
			PlayerController playerController = playerObject.GetComponent<PlayerController>();
			if(playerController != null && playerController.Health <= 1){
				DropHealth();
			}
		}
	}

	private void DropPickupAmmo(){
		PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
	}

	private void DropWeapon() {
		GameObject weaponClone = null;
		int weaponToDrop = UnityEngine.Random.Range (0, 2); // Number represents weapon, 0 for revolver, 1 for machine gun, (2 is bouncing ball and 3 for machine gun 2, they are not droped randomly at this moment)
		if (weaponToDrop == 0) {
			weaponClone = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if (weaponToDrop == 1) {
			weaponClone = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if (weaponToDrop == 2) {
			weaponClone = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if (weaponToDrop == 3) {
			weaponClone = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		PickupWeapon pickupWeapon = weaponClone.GetComponent<PickupWeapon>();
		if (pickupWeapon != null) {
			pickupWeapon.KnockBackReversi(weaponClone, angle, 200);
		}
	}

	private void DropHealth(){
		PhotonNetwork.Instantiate("MSPickupFirstAid", transform.position, Quaternion.identity, 0);
	}

	public void KnockBack (float angle, int force) {
		Vector3 forceToApply = Quaternion.AngleAxis(angle,Vector3.forward) * -Vector3.right;
		gameObject.GetComponent <Rigidbody2D>().AddForce (forceToApply * force);
	}

	/// <summary>
	/// Same as KnockBack but pushes along the angle instead of against it.
	/// </summary>
	public void KnockBackReversi (float angle, int force) {
		Vector3 forceToApply = Quaternion.AngleAxis(angle,Vector3.forward) * Vector3.right;
		gameObject.GetComponent <Rigidbody2D>().AddForce (forceToApply * force);
	}

	/// <summary>
	/// Maps the aim angle to a facing, right between -90 and 90 and left otherwise, and mirrors the
	/// body with a 180-degree turn around y.
	/// </summary>
	public void FaceRight() {
		if (player != null){
			bool wasFacingRight = facingRight;
			// Exact angles of 90, 180 and -90 match no range, so the previous facing is kept.
			if (angle > 0f && angle <90.0f) {facingRight = true;}
			if (angle > 90.0f && angle <180.0f) {facingRight = false;}
			if (angle < -90.0f && angle >-180.0f) {facingRight = false;}
			if (angle <= 0.0f && angle >-90.0f) {facingRight = true;}
			if (facingRight) {
				transform.eulerAngles = new Vector2 (0,0);
			} else {
				transform.eulerAngles = new Vector2 (0,180);
			}

			// A change of facing resets the weapon's flip timer, making it snap straight at the
			// target for 0.2 s instead of turning smoothly.
			if(wasFacingRight != facingRight){
				enemyVertebralSkullWeapon.elapsedTimeToFlip = 0f;
			}
		}
	}

	[PunRPC]
	public void InstantiateBlood() {
		Instantiate(Resources.Load ("MSBloodGreen"), transform.position, Quaternion.identity);
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		SerializeState(stream, info);
	}

	/// <summary>
	/// The master writes and the others read the single target position, in the same order.
	/// </summary>
	void SerializeState(PhotonStream stream, PhotonMessageInfo info) {
		if(stream.isWriting){
			stream.SendNext(playerPosition);
		}else{
			playerPosition = (Vector3)stream.ReceiveNext();
		}
	}

	[PunRPC]
	public void InstantiateExplosionHole() {		
		Instantiate(Resources.Load ("MSExplosionHole"), transform.position,Quaternion.identity);		
	}

	public bool RaycastingCurrentPlayer(){	//Method used for check if player is not behind the wall (or raycasting for the player, to check if enemy can see it, if the player is behind the wall, enemy will not see it)
		bool retValue = false;
		// Both ends are raised 0.4 units, and only colliders on layers 0 and 3 are tested; the
		// first collider hit decides visibility.
		RaycastHit2D raycast = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f), new Vector2(player.transform.position.x, player.transform.position.y + 0.4f),
			1 << 0 | 1 << 3);

		if (raycast) {
			if (raycast.collider.gameObject.tag.Equals ("Player")) { //There is clearance view from the player to enemy
				retValue = true;
			} else { //The player is behind Obstacle, for example wall
				retValue = false;
			}
		} else {
			retValue = false;
		}
		return retValue;
	}
}
