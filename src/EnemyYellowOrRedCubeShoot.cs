/*
 * On the master client, each frame advances a timer. When the timer passes a threshold drawn that
 * frame, the enemy checks that it is visible and can raycast to the nearest player, turns to face
 * it, and starts a random attack pattern for its type. The type is read from enemyMain.killedBy:
 * yellow cubes pick one of three patterns and red cubes one of two. Every pattern fires through
 * InstantiateBullet, which takes a bullet from the TrashMan pool, marks it as an enemy shot of
 * this type and sets its velocity. Yellow patterns always pass 0 as the extra speed; red patterns
 * pass 2 for their opening volleys.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Host-side shooting logic for yellow and red cube enemies; only the master client runs the
/// attacks.
/// </summary>
public class EnemyYellowOrRedCubeShoot : MonoBehaviour {

	EnemyMain enemyMain;

	EnemyMovement enemyMovement;

	/// <summary>
	/// Bounds, in seconds, for the random threshold between attack checks.
	/// </summary>
	public float lookForSpottedPLayerResetMin = 1f; 

	public float lookForSpottedPLayerResetMax = 3f; 

	/// <summary>
	/// Seconds since the last check. It resets to 0 each time the threshold is met, whether or not
	/// an attack follows.
	/// </summary>
	float lookForSpottedPLayer;

	void Start () {

		// Fetched on every client, so a client that becomes master later can attack too.
		enemyMain = GetComponent <EnemyMain> ();
		enemyMovement = GetComponent <EnemyMovement> ();
	}

	void Update () {

		// Only the master counts and fires; on other clients this component does nothing each
		// frame.
		if (PhotonNetwork.isMasterClient) {
			lookForSpottedPLayer += Time.deltaTime;

			// A new bound is drawn every frame, so with the defaults 1 and 3 the check never
			// triggers before 1 s and always triggers by 3 s.
			if (lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax)) {
				lookForSpottedPLayer = 0f;

				// FaceRight runs before the pattern starts, so the turn uses the same
				// enemyMain.angle the bullets are aimed with.
				if (enemyMain.IsVisible () && enemyMain.RaycastingNearestPlayer()) {
					enemyMain.FaceRight();

					// Any killedBy value other than these two cases fires nothing, though the
					// timer has already been reset.
					switch (enemyMain.killedBy) {
					case KilledByManager.KilledBy.GBYellowCube:
						// Integer Random.Range leaves out its top value, so this picks 0, 1 or 2
						// with equal odds; the red branch below picks 0 or 1.
						int attackChoice = Random.Range(0, 3);

						switch (attackChoice) {
						case 0:
							// The aim is passed by value, so a running pattern keeps the angle
							// from this moment even if the player moves.
							AttackYellowCubeAngleSimetric (enemyMain.angle);
							break;
						case 1:
							StartCoroutine (AttackYellowCubeAngleAssimetric (enemyMain.angle));
							break;
						case 2:
							StartCoroutine (AttackYellowCubeAngleAssimetricSparssed (enemyMain.angle));
							break;
						}
						break;
					case KilledByManager.KilledBy.GBRedCube:
						attackChoice = Random.Range(0, 2);

						switch (attackChoice) {
						case 0:
							StartCoroutine (AttackRedCubeAngleSimetric (enemyMain.angle));
							break;
						case 1:
							StartCoroutine (AttackRedCubeAngleAssimetricFollowedByAngleSimetric (enemyMain.angle));
							break;
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Three identical fans, each of seven bullets at 5 degree steps from +15 to -15 around the
	/// aim, with 0.1 to 0.3 s between fans. That makes 21 bullets, each with an extra speed of 2.
	/// </summary>
	IEnumerator AttackRedCubeAngleSimetric (float angleToShoot) {
		InstantiateBullet (angleToShoot + 15f , transform.position, 2f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot, transform.position, 2f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot + 15f , transform.position, 2f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot, transform.position, 2f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot + 15f , transform.position, 2f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot, transform.position, 2f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 2f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 2f);
	}
	/// <summary>
	/// Widening sweeps of single bullets, then three full fans at base speed.
	/// </summary>
	IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot) {
		// Sweep one fires three bullets: one a few degrees above the aim, one on it, and one at
		// the mirrored offset below, with gaps of up to 0.1 s.
		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot, transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 2f);

		// A longer pause of 0.1 to 0.2 s separates the sweeps. Sweep two widens to five bullets
		// reaching the 6 to 10 degree band, and sweep three to seven bullets reaching 11 to 15
		// degrees.
		yield return new WaitForSeconds (Random.Range(0.1f, 0.2f));

		InstantiateBullet (angleToShoot + Random.Range(6f, 10f) , transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot, transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot + Random.Range(-6f, -10f) , transform.position, 2f);

		yield return new WaitForSeconds (Random.Range(0.1f, 0.2f));
		
		InstantiateBullet (angleToShoot + Random.Range(11f, 15f) , transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(6f, 10f) , transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot, transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-6f, -10f) , transform.position, 2f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-11f, -15f) , transform.position, 2f);

		// The closing fans pass 0 instead of 2 as the extra speed, so only the sweeps get it.
		yield return new WaitForSeconds (Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot + 15f , transform.position, 0f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot, transform.position, 0f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0.1f, 0.3f));
		
		InstantiateBullet (angleToShoot + 15f , transform.position, 0f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot, transform.position, 0f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0.1f, 0.3f));
		
		InstantiateBullet (angleToShoot + 15f , transform.position, 0f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot, transform.position, 0f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 0f);
	}

	/// <summary>
	/// Fires all seven bullets in the same frame, so unlike the other patterns it needs no
	/// coroutine and Update calls it directly.
	/// </summary>
	public void AttackYellowCubeAngleSimetric (float angleToShoot) {
		InstantiateBullet (angleToShoot + 15f , transform.position, 0f);
		InstantiateBullet (angleToShoot + 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot + 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot, transform.position, 0f);
		InstantiateBullet (angleToShoot - 5f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 10f, transform.position, 0f);
		InstantiateBullet (angleToShoot - 15f, transform.position, 0f);
	}

	/// <summary>
	/// One bullet per step from +15 down to -15, each jittered by up to 1 degree.
	/// </summary>
	IEnumerator AttackYellowCubeAngleAssimetric (float angleToShoot) {
		// Each offset is drawn from a one-degree band; for example, with an aim of 30 the first
		// shot lands between 44 and 45. Six gaps of at most 0.1 s keep the whole sweep under 0.6
		// s.
		InstantiateBullet (angleToShoot + Random.Range(14f, 15f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(9f, 10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(4f, 5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-4f, -5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-9f, -10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-14f, -15f) , transform.position, 0f);
	}
	/// <summary>
	/// Uses the same three-, five- and seven-bullet widening sweeps as the red opening, but with 0
	/// extra speed and no closing fans.
	/// </summary>
	IEnumerator AttackYellowCubeAngleAssimetricSparssed (float angleToShoot) {
		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));

		InstantiateBullet (angleToShoot, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0.1f, 0.2f));
		
		InstantiateBullet (angleToShoot + Random.Range(6f, 10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-6f, -10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0.1f, 0.2f));
		
		InstantiateBullet (angleToShoot + Random.Range(11f, 15f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(6f, 10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(2f, 5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot, transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-2f, -5f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-6f, -10f) , transform.position, 0f);
		
		yield return new WaitForSeconds (Random.Range(0f, 0.1f));
		
		InstantiateBullet (angleToShoot + Random.Range(-11f, -15f) , transform.position, 0f);
	}

	/// <summary>
	/// Every spawn needs enemyMain, which Start assigned.
	/// </summary>
	public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease) {
		// A pool can hand back an object it has used before, so this method sets each bullet field
		// it needs on every spawn.
		GameObject bulletGameObject = TrashMan.spawn(TrashMan.instance.GBEnemyAngelBullet, weaponHead, Quaternion.Euler(0f, 0f, angleToShoot));
		
		Bullet bullet = bulletGameObject.transform.gameObject.GetComponent <Bullet> ();
		bullet.isEnemyShot = true;
		
		// Only yellow and red copy their type to the bullet; any other killedBy leaves the
		// bullet's value unchanged.
		switch (enemyMain.killedBy) {
		case KilledByManager.KilledBy.GBYellowCube:
			bullet.killedBy = KilledByManager.KilledBy.GBYellowCube;
			break;
		case KilledByManager.KilledBy.GBRedCube:
			bullet.killedBy = KilledByManager.KilledBy.GBRedCube;
			break;
		}

		// Position and rotation are assigned again after spawning, with the values passed to the
		// pool, so the bullet starts at weaponHead pointing along angleToShoot.
		bulletGameObject.transform.position = weaponHead;
		bulletGameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angleToShoot));
		
		// SetVelocity gets the angle plus the extra speed the pattern chose, which is 0 or 2.
		bullet.SetVelocity(angleToShoot, speedBulletVelocityIncrease);
		
		// One sound plays per bullet, so a seven-bullet fan plays the shot sound seven times in
		// one frame.
		AudioManager.Instance.BulletEnemyGhostHumanWeapon();
	}
}
