/*
 * Sets horizontal movement with a random vertical drift for EnemyMovement and sets facing, on the
 * master only. EnemyTriggers calls SetDirectionInput with its position, and in walkAndStop mode
 * Update calls it every elapsedTimeStoppedReset seconds.
 */
using UnityEngine;

public class EnemyMovementZigZag : Photon.MonoBehaviour {

	public float rangeMin 	= -1f;
	public float rangeMax 	= 1f;
	public bool flipSprite = true;
	public float elapsedTimeStoppedReset = 3f;
	public bool walkAndStop = false;
	private float elapsedTimeStopped = 0f;

	private EnemyMain enemyMain;
	private EnemyMovement enemyMovement;


	void Start(){
		enemyMain = GetComponent<EnemyMain> ();
		enemyMovement = GetComponent<EnemyMovement> ();
	}

	void Update(){
		if (PhotonNetwork.isMasterClient && walkAndStop) {

			elapsedTimeStopped += Time.deltaTime;

			if (elapsedTimeStopped >= elapsedTimeStoppedReset) {				
				elapsedTimeStopped = 0;

				// The integer overload excludes 4 and gives -1 to 3, so each pick has a
				// one-in-five chance to stop the enemy.
				SetDirectionInput(Random.Range(-1, 4));
			}
		}
	}

	public void SetDirectionInput(int currentColliderPosition){
		if (PhotonNetwork.isMasterClient) {
			// Cases 0 and 3 send the enemy left and cases 1 and 2 send it right, with inputY drawn
			// from rangeMin to rangeMax. Case -1 stops it, and any other value changes nothing.
			switch(currentColliderPosition){
				case -1:
					enemyMovement.inputX = 0;
					enemyMovement.inputY = 0;
					break;

	    	    case 0:
	    	    	enemyMovement.inputX = -1;
					enemyMovement.inputY = Random.Range(rangeMin, rangeMax);
					
					if(flipSprite){
						enemyMain.SetFaceRight(false);
					}

			        break;

			    case 1:
					enemyMovement.inputX = 1;
					enemyMovement.inputY = Random.Range(rangeMin, rangeMax);

					if(flipSprite){
						enemyMain.SetFaceRight(true);
					}

			    	break;

	    	    case 2:
	    	    	enemyMovement.inputX = 1;
					enemyMovement.inputY = Random.Range(rangeMin, rangeMax);

					if(flipSprite){
						enemyMain.SetFaceRight(true);
					}
					
					break;

	    	    case 3:
	    	    	enemyMovement.inputX = -1;
					enemyMovement.inputY = Random.Range(rangeMin, rangeMax);
					
					if(flipSprite){
						enemyMain.SetFaceRight(false);
					}

			        break;
			}
		}
	}
}
