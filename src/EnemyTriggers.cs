/*
 * Child trigger collider that, on any contact, passes its position value to EnemyMovementZigZag on
 * the master. It then turns itself off for about 1.9 seconds so that one crossing fires once.
 */
using UnityEngine;

public class EnemyTriggers : Photon.MonoBehaviour {

	public int position;

	private EnemyMovementZigZag enemyMovementZigZag;
	private EnemyMain enemyMain;

	private float elapsedTime = 0f;

		void Start () {
		enemyMain = GetComponentInParent<EnemyMain> ();
		enemyMovementZigZag = GetComponentInParent<EnemyMovementZigZag> ();
	}
	
	void Update () {
		if (PhotonNetwork.isMasterClient) {			
			// Deactivating the object also stops this Update, so a dead enemy's trigger stays off.
			if(enemyMain.isDead){				
				GetComponent<Collider2D>().enabled = false;
				this.gameObject.SetActive(false);
			}
			else{
				elapsedTime += Time.deltaTime;
				
				if(elapsedTime >= 1.9f){
					GetComponent<Collider2D>().enabled = true;
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (PhotonNetwork.isMasterClient && enemyMovementZigZag != null) {
			enemyMovementZigZag.SetDirectionInput(position);
			
			GetComponent<Collider2D>().enabled = false;
			elapsedTime = 0f;
		}
	}
}
