using UnityEngine;

/// <summary>
/// Base for the enemies steered by the EnemyMovement, EnemyTriggers and *Shoot helper scripts.
/// Player shots, explosions and contact with a player are handled by Enemy; a player's shot reaches
/// Hit with the bullet's angle and its shooter, who gets levelPoint for the kill. Each frame the
/// nearest player becomes the target and the master keeps the enemy inside Limits. Facing, hits and
/// death are left to the subclasses.
/// </summary>
public abstract class EnemyMain : Enemy
{
	public GameObject player;

	public bool facingRight = true;

	public bool hited;

	public float hitTime;

	public float hitTimeReset = 0.08f;

	public int levelPoint;

	public EnemyHealth enemyHealth;

	public SpriteRenderer sprite;

	public Animator animator;

	public GameObject enemyCollider;

	public GameObject miniMap;

	public GameObject spriteShape;

	public GameObject shadow;

	// The bullet whose trigger Enemy is handling, so Hit(int) can tell who fired it.
	private Bullet bullet;

	private void Awake()
	{
		this.enemyHealth = base.GetComponent<EnemyHealth>();
		this.sprite = base.GetComponent<SpriteRenderer>();
		this.animator = base.GetComponent<Animator>();
	}

	private void Update()
	{
		// Dead players are retagged "Dead", so only live players are candidates. With none left the
		// target is cleared.
		this.player = null;
		float distance = 0f;
		foreach (GameObject playerGO in GameObject.FindGameObjectsWithTag("Player"))
		{
			float playerDistance = Vector2.Distance(base.transform.position, playerGO.transform.position);
			if (this.player == null || playerDistance < distance)
			{
				this.player = playerGO;
				distance = playerDistance;
			}
		}
		if (this.player != null)
		{
			this.vectorToTarget = this.player.transform.position - base.transform.position;
			this.angle = Mathf.Atan2(this.vectorToTarget.y, this.vectorToTarget.x) * Mathf.Rad2Deg;
		}
		this.hitTime -= Time.deltaTime;
		if (this.hited && this.hitTime <= 0f)
		{
			this.hited = false;
		}
		// Kept inside the level's limits on the master, as the other enemies are; the boss inside
		// the boss rectangle.
		if (PhotonNetwork.isMasterClient)
		{
			if (this is GBEnemyBossOne)
			{
				base.transform.position = new Vector2(Mathf.Clamp(base.transform.position.x, Limits.Instance.clampEnemyBossMinPosX, Limits.Instance.clampEnemyBossMaxPosX), Mathf.Clamp(base.transform.position.y, Limits.Instance.clampEnemyBossMinPosY, Limits.Instance.clampEnemyBossMaxPosY));
			}
			else
			{
				base.transform.position = new Vector2(Mathf.Clamp(base.transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(base.transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));
			}
		}
	}

	protected override void OnTriggerEnter2D(Collider2D coll)
	{
		this.bullet = coll.GetComponent<Bullet>();
		base.OnTriggerEnter2D(coll);
	}

	protected override void OnTriggerStay2D(Collider2D coll)
	{
		this.bullet = coll.GetComponent<Bullet>();
		base.OnTriggerStay2D(coll);
	}

	/// <summary>
	/// Damage from Enemy's trigger handling. A shot that knows its player credits that player with
	/// the kill; anything else (explosions, borders, contact) hits from the angle to the target.
	/// </summary>
	public override void Hit(int damage)
	{
		if (this.bullet != null && this.bullet.playerController != null)
		{
			this.Hit(damage, this.bullet.transform.eulerAngles.z, this.bullet.playerController);
		}
		else
		{
			this.Hit(damage, this.angle);
		}
	}

	public abstract void FaceRight();

	public abstract void SetFaceRight(bool facingRight);

	public abstract void Hit(int damage, float bulletAngle);

	public abstract void Hit(int damage, float bulletAngle, PlayerController playerController);

	public abstract void Dead(float bulletAngle);

	public bool IsVisible()
	{
		return this.sprite.IsVisibleFrom(Camera.main);
	}

	/// <summary>
	/// True when the first collider on the line to the target (both ends raised 0.4, layers 0 and
	/// 3) is a player, so a wall in between blocks it. A dead enemy sees no player.
	/// </summary>
	public bool RaycastingNearestPlayer()
	{
		if (this.player == null || this.isDead)
		{
			return false;
		}
		RaycastHit2D raycast = Physics2D.Linecast(new Vector2(base.transform.position.x, base.transform.position.y + 0.4f), new Vector2(this.player.transform.position.x, this.player.transform.position.y + 0.4f), 1 << 0 | 1 << 3);
		return raycast && raycast.collider.gameObject.CompareTag("Player");
	}

	public bool RaycastingNearestPlayerIntoMaxDistance(float maxDistance)
	{
		return this.player != null && Vector2.Distance(base.transform.position, this.player.transform.position) <= maxDistance && this.RaycastingNearestPlayer();
	}

	[PunRPC]
	public void InstantiateBlood()
	{
		Object.Instantiate(Resources.Load("MSBloodGreen"), base.transform.position, Quaternion.identity);
	}
}
