/*
 * Aims a gun at a target position set from outside each frame and fires single bullets along its
 * current rotation. For 0.2 s after elapsedTimeToFlip is reset it points exactly at the target;
 * afterwards it turns smoothly.
 */
using UnityEngine;

public class EnemyVertebralSkullWeapon : Photon.MonoBehaviour {

	private Vector3 vectorToTarget;
	private float angle;
	public Vector3 playerPosition;
	private Quaternion newRotation;
	private float orientTransform;
	private float orientTarget;

	public Transform weaponHead;
	public GameObject weaponSpriteGO;

	public float elapsedTimeToFlip;

	public float enemyAimSpeed = 5.0f;

	public GameObject bullet;
	
	void Update () {
		elapsedTimeToFlip += Time.deltaTime;
		if (elapsedTimeToFlip >= 0.2f) {
			orientTransform = transform.position.x;
			orientTarget = playerPosition.x;
			if(orientTransform > orientTarget) {
				newRotation = Quaternion.LookRotation(transform.position - playerPosition, -Vector3.up);
			} else {
				newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up);
			}
			// Only the z part of the look rotation is kept, so the turn stays in the 2D plane; the
			// lerp moves deltaTime times enemyAimSpeed of the way each frame.
			newRotation.x = 0f;
			newRotation.y = 0f;
			transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
		} else {
			vectorToTarget = playerPosition - transform.position;
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
	}

	public void Attack(int inaccuracy) {
		// localEulerAngles.z lies from 0 to 360, so an offset of -10 at 5 degrees fires at -5.
		InstantiateBullet(bullet.name, transform.localEulerAngles.z + inaccuracy);
	}

	public void InstantiateBullet(string bulletName, float angleToShoot) {
        GameObject bulletGameObject = (GameObject)Instantiate(Resources.Load(bulletName), weaponHead.position, Quaternion.Euler(new Vector3(0, 0, angleToShoot)));
        Bullet bulletCS = bulletGameObject.transform.gameObject.GetComponent<Bullet>();
		bulletCS.isEnemyShot = true;
		bulletCS.SetVelocity(angleToShoot);
		AudioManager.Instance.BulletMachineGun ();
		// Each bullet removes itself after 3 s whether or not it hits.
		Destroy(bulletGameObject, 3f);
	}
}
