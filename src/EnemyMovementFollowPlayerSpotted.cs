/*
 * Every lookForSpottedPLayerReset seconds, the master checks for a nearest player within distance
 * 8. If one is found, it steers EnemyMovement along vectorToTarget and updates facing.
 */
using UnityEngine;

public class EnemyMovementFollowPlayerSpotted : Photon.MonoBehaviour {
	public float lookForSpottedPLayerReset = 2f;
	private float lookForSpottedPLayer;

	private EnemyMain enemyMain;
	private EnemyMovement enemyMovement;

	void Start () {
		enemyMain = GetComponent<EnemyMain> ();
		enemyMovement = GetComponent<EnemyMovement> ();
	}
		
	void Update () {
		if (PhotonNetwork.isMasterClient) {
		
			lookForSpottedPLayer += Time.deltaTime;

			if (lookForSpottedPLayer >= lookForSpottedPLayerReset) {
				lookForSpottedPLayer = 0;

				if (enemyMain.RaycastingNearestPlayerIntoMaxDistance (8)) {					
					// EnemyMovement's FixedUpdate caps the resulting speed however long this
					// vector is.
					enemyMovement.inputX = enemyMain.vectorToTarget.x;
					enemyMovement.inputY = enemyMain.vectorToTarget.y;

					enemyMain.FaceRight ();
				}
			}
		}
	}
}
