/*
 * Boss weapon fire loop, run only on the master. After a start delay it keeps choosing one of
 * three patterns: shots along the weapon's own rotation, an eight-way ring, or a turning spiral.
 * Each started pattern runs in its own coroutine while the loop waits only 1.5 to 3.5 s before the
 * next choice, so patterns overlap. For example, 16 aimed shots at 0.5 s apart take 8 s.
 */
using UnityEngine;
using System.Collections;

public class GBEnemyBossOneWeapon : MonoBehaviour {

	public EnemyMain enemyMain;

	public Transform weaponHead;

	public float shootingRate = 0.4f;

	float shootCooldown;

	float angleToShoot;

	Vector3 vectorToTarget;

	public Vector3 playerPosition;

	int currentState;

	void Start () {
		// The loop starts only if the boss is alive when this component starts.
		if (PhotonNetwork.isMasterClient) {
			if (enemyMain.enemyHealth.currentHP > 0) {
				StartCoroutine(ChangeBehaviour());
			}
		}
	}

	IEnumerator ChangeBehaviour() {
		yield return new WaitForSeconds(Random.Range(4f, 5f));

		while (true) {
			currentState = Random.Range(0, 3);

			switch (currentState) {
			case 0:
				StartCoroutine(WeaponAttackPlayer(Random.Range(12, 17)));
				yield return new WaitForSeconds(Random.Range(1.5f, 2f));
				break;
			case 1:
				StartCoroutine(WeaponAttackRadial(Random.Range(4, 8)));
				yield return new WaitForSeconds(Random.Range(1.5f, 2f));
				break;
			case 2:
				StartCoroutine(WeaponAttackEspiral(Random.Range(20, 30)));
				yield return new WaitForSeconds(Random.Range(2.5f, 3.5f));
				break;
			}
		}
	}

	IEnumerator WeaponAttackPlayer(int bulletCount) {
		for (int i = 0; i < bulletCount; i ++) {
			// Once the boss is dead, the loop stops yielding and runs out its remaining iterations
			// in one frame without firing.
			if (!enemyMain.isDead) {
				AttackAnglePlayer();

				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	IEnumerator WeaponAttackRadial(int numberOfAttacks) {
		for (int i = 0; i < numberOfAttacks; i ++) {
			if (!enemyMain.isDead) {
				AttackAngle(0f);
				AttackAngle(45f);
				AttackAngle(90f);
				AttackAngle(135f);
				AttackAngle(180f);
				AttackAngle(225f);
				AttackAngle(270f);
				AttackAngle(315f);
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	IEnumerator WeaponAttackEspiral(int numberOfAttacks) {
		for (int i = 0; i < numberOfAttacks; i ++) {
			if (!enemyMain.isDead) {
				// Steps 25 degrees per shot. Twenty to 29 shots turn through up to 700 degrees, so
				// later shots repeat earlier directions; for example, shot 15 at 375 degrees
				// matches 15.
				AttackAngle(i * 25);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public void AttackAnglePlayer () {	
		// Aims along this object's local z rotation; it works out no direction to the player here.
		InstantiateBullet ("GBEnemyBoss01BulletWeapon", transform.localEulerAngles.z);
	}

	public void AttackAngle (float angleToShoot) {	
		InstantiateBullet ("GBEnemyBoss01BulletWeapon", angleToShoot);
	}

	public void InstantiateBullet (string bulletName, float angleToShoot) {
		GameObject bulletGameObject = TrashMan.spawn(TrashMan.instance.GBEnemyBoss01BulletWeapon, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0f, 0f, angleToShoot));
		
		bulletGameObject.transform.position = new Vector2(transform.position.x, transform.position.y);
		bulletGameObject.transform.eulerAngles = new Vector3 (0f, 0f, angleToShoot);
		
		Bullet bullet = bulletGameObject.transform.gameObject.GetComponent <Bullet> ();
		bullet.isEnemyShot = true;
		
		bullet.SetVelocity(angleToShoot);
		
		bullet.killedBy = KilledByManager.KilledBy.GBBossOne;
		
		AudioManager.Instance.BulletEnemyBossAlienWeapon ();
	}
}
