/*
 * Drives an enemy's Rigidbody2D on the master client only. After a random start delay of four to
 * six seconds, it sets the velocity each frame from speed and the inputX/inputY direction, which
 * other components overwrite. FixedUpdate then caps the result at speed.
 */
using UnityEngine;

/// <summary>
/// Host-only movement: the random input and start delay are set up only on the master client.
/// </summary>
public class EnemyMovement : Photon.MonoBehaviour {

	public float speed = 2f;

	private EnemyMain enemyMain;
	private Vector2 movement;
	private Rigidbody2D enemyRigidbody2D;

	[HideInInspector] public float inputX;	
	[HideInInspector] public float inputY;

	private float elapsedTimeToStartMovement = 0f;
	private float timeToStartMovement = 0.5f;


	void Start () {
		enemyMain = GetComponent<EnemyMain> ();
		enemyRigidbody2D = GetComponent<Rigidbody2D> ();
		if (PhotonNetwork.isMasterClient) {
			inputX = Random.Range (-1f, 1f);
			inputY = Random.Range (-1f, 1f);

			timeToStartMovement = Random.Range (4f, 6f);
		}
	}

	void Update () {
		if (PhotonNetwork.isMasterClient) {
			elapsedTimeToStartMovement += Time.deltaTime;
			
			if (elapsedTimeToStartMovement >= timeToStartMovement) {
				if (enemyMain.isDead) {
					movement = Vector2.zero;
					enemyRigidbody2D.velocity = movement;
				} else {
					movement = new Vector2 (speed * inputX, speed * inputY);
					enemyRigidbody2D.velocity = movement;
				}
			}
		}
	}

	void FixedUpdate() {
		if (PhotonNetwork.isMasterClient && !enemyMain.isDead)
		{
			if(enemyRigidbody2D.velocity.magnitude > speed)
			{
				// Diagonal input can exceed speed: inputs (1, 1) at speed 2 give (2, 2), magnitude
				// about 2.83, which is rescaled to about (1.41, 1.41).
				enemyRigidbody2D.velocity = enemyRigidbody2D.velocity.normalized * speed;
			}

		}
	}
}
