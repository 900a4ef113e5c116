/*
 * Drives a ground enemy that idles, wanders, chases and dashes at the nearest player, and handles
 * its hits, death, drops and removal in both offline and Photon multiplayer play. Only the master
 * client runs the ChangeBehaviour coroutine, which picks a state and movement inputs on random
 * timers. The master's Update turns that state into rigidbody velocity or direct position steps
 * each frame. Hits lower the parent EnemyHealth, and death is applied through Dead, called locally
 * offline or sent as a buffered RPC online, while Update also polls health so every client flags
 * the death. Once the game manager reports no live enemies, the master removes the object after
 * six seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Needs Rigidbody2D, Animator, SpriteRenderer and GhostingEffect on this object and EnemyHealth on
/// it or a parent; Awake caches them and most later code uses them without null checks.
/// </summary>
public class EnemyAlienGround : Enemy
{
    private int enemiesLive = 1;
    /// <summary>
    /// Makes sure the delayed Destroy is scheduled once, since Update would otherwise call Invoke
    /// on every frame after the live count reaches zero.
    /// </summary>
    private bool invokedDestroy = false;

    private SpriteRenderer sprite;

    /// <summary>
    /// Speed per axis for wander and dash movement; x alone also sets the chase speed in
    /// ChasePlayer.
    /// </summary>
    public Vector2 velocity = new Vector2(2, 2);

    private Vector2 movement;
    /// <summary>
    /// Movement inputs: -1 to 1 while wandering, 0 while idle, and the raw offset to the target
    /// during a dash.
    /// </summary>
    private float inputX;
    private float inputY;

    private Rigidbody2D enemyRigidbody2D;

    private EnemyHealth enemyHealth;
    /// <summary>
    /// Limits Update's health-based death handling to a single run.
    /// </summary>
    private bool invokedDead;

    private bool facingRight = true;

    /// <summary>
    /// While set, further hits are ignored; Hit resets hitTime to hitTimeReset (0.1 s) and Update
    /// clears this flag once hitTime counts down to zero.
    /// </summary>
    private bool hited;
    private float hitTime = 0.1f;
    private float hitTimeReset = 0.1f;

    private Animator animator;

    private GameObject player;

    /// <summary>
    /// Behaviour chosen by ChangeBehaviour: 0 idle, 1 wander, 2 chase, 3 dash. The starting -2
    /// matches none of them, so the enemy uses plain velocity movement with zero input until the
    /// first state is set.
    /// </summary>
    private int currentState = -2;

    private bool isVisible = false;

    /// <summary>
    /// Only assigned on the master client, so on other clients there is no coroutine to stop at
    /// death.
    /// </summary>
    private Coroutine changeBehaviourCoroutine;

    //Multiplayer

    public GameObject enemyCollider;

    //Dash

    private bool isDashing;
    private GhostingEffect ghostingEffect;

    public GameObject miniMap;

    void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();

        animator = GetComponent<Animator>();

        sprite = GetComponent<SpriteRenderer>();
        ghostingEffect = GetComponent<GhostingEffect>();
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

    void Start()
    {
        // Only the master decides behaviour, and an enemy that starts with no health never begins.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
        }
    }

    /// <summary>
    /// Invoke in Update calls this by name, so it must stay parameterless and keep this name.
    /// Offline play destroys the object locally; online play removes it for all clients through
    /// Photon.
    /// </summary>
    void Destroy()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    private void Update ()
    {
        // Runs on every client, including ones that never receive Hit. Each one flags death, plays
        // the animation, retags the object and moves the collider to layer 11 as soon as health
        // reads zero or less.
        if (enemyHealth.currentHP <= 0 && !invokedDead)
        {
            invokedDead = true;

            isDead = true;
            animator.SetTrigger("Dead");

            gameObject.tag = "EnemyDead";
            enemyCollider.layer = 11;

            if (changeBehaviourCoroutine != null)
            {
                StopCoroutine(changeBehaviourCoroutine);
            }
        }

        // Counts down every frame and clears hited once it reaches zero, so a second hit within
        // 0.1 s of the first is ignored.
        hitTime -= Time.deltaTime;
        
        if (hited && hitTime <= 0)
        {
            hited = false;
        }

        if (PhotonNetwork.isMasterClient)
        {
            if (GameManager.Instance.enemiesLive == 0 && !invokedDestroy)
            {
                invokedDestroy = true;
                Invoke("Destroy", 6f);
            }

            // Visibility is refreshed every frame by checking the renderer against the main
            // camera.
            if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                isVisible = true;
            }
            else
            {
                isVisible = false;
            }
            
            // Keeps the enemy inside the rectangle from Limits. The clamp runs before this frame's
            // movement, so a chase or dash that pushed it out last frame is pulled back.
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));

            if (!isDead && player != null)
            {
                // Offset and angle to the target, in degrees from -180 to 180 via Atan2;
                // FaceRight, Dead's knockback and DropWeapon read this angle.
                vectorToTarget = player.transform.position - transform.position;
                angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

                FaceRight();

                // In the chase state ChasePlayer moves the transform directly and the rigidbody
                // velocity is set to zero, so that step is the only motion.
                if (currentState == 2)
                {
                    ChasePlayer();
                    movement = Vector2.zero;
                }
                else if (isDashing)
                {
                    // During a dash the inputs are the unnormalised offset to the target, so speed
                    // grows with distance: with velocity (2, 2) and a target 6 units to the right,
                    // the x velocity is 2 * 0.5 * 6 = 6.
                    movement = new Vector2(velocity.x * 0.5f * inputX, velocity.y * 0.5f * inputY);
                }
                else
                {
                    // Wander inputs in [-1, 1] scale velocity, so with (2, 2) each axis moves at
                    // most 2 units per second; idle inputs of 0 stop the body.
                    movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
                }

                enemyRigidbody2D.velocity = movement;
            }

            if (isDead)
            {
                movement = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Sets player to the nearest object tagged Player by a linear scan; ties keep the earlier one
    /// because the comparison is strict. If no players are found, player keeps its previous value.
    /// </summary>
    public void ChoosePlayerTarget()
    {
        float nearestDistance = 0;
        float distance = 0;
        
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (players.Length > 1)  
        {
            player = players[0];
            nearestDistance = GetDistance(this.gameObject, players[0]);
            for (int i = 1; i < players.Length; i++)
            {
                distance = GetDistance(this.gameObject, players[i]);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    player = players[i];
                }
            }
        }
        else if (players.Length == 1)
        {
            player = players[0];
        }
    }

    /// <summary>
    /// Steps straight toward the target at velocity.x units per second, e.g. 2 units/s at 60 fps
    /// moves about 0.033 units a frame. Adventure modes only step within 9 units, survival modes
    /// step at any distance, and other modes do not move. Uses vectorToTarget from the same frame's
    /// Update.
    /// </summary>
    public void ChasePlayer()
    {
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                if (GetDistance(this.gameObject, player) <= 9)
                {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
            case GameManager.GameModeType.GBAdventure:
                if (GetDistance(this.gameObject, player) <= 9)
                {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
            case GameManager.GameModeType.SurvivalMS:         
                transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                break;
            case GameManager.GameModeType.SurvivalGB:         
                transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Returns 0 when either object is null, so a missing target passes every distance check, such
    /// as the 9-unit range.
    /// </summary>
    private float GetDistance(GameObject first, GameObject second)
    {
        if (first == null || second == null)
        {
            return 0;
        }
        return Vector2.Distance(first.transform.position, second.transform.position);
    }

    /// <summary>
    /// Master-only behaviour loop, started in Start and stopped on death. It first idles for 4 to 5
    /// s; adventure modes then play Walking for 5 to 10 s while the inputs are still zero.
    /// </summary>
    IEnumerator ChangeBehaviour()
    {
        ChoosePlayerTarget();

        inputX = 0;
        inputY = 0;

        animator.SetTrigger("Idle");

        yield return new WaitForSeconds(Random.Range(4f, 5f));

        if (GameManager.Instance.gameModeType == GameManager.GameModeType.MSAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure)
        {
            currentState = 1;
            animator.SetTrigger("Walking");
            yield return new WaitForSeconds(Random.Range(5f, 10f));
        }

        // Each pass retargets the nearest player and waits before the next choice. Within 9 units
        // any of the four states can be drawn, since the int Random.Range excludes 4; farther away
        // the enemy always wanders.
        while (true)
        {
            if (GetDistance(this.gameObject, player) <= 9)
            {
                currentState = Random.Range(0, 4);
            }
            else
            {
                currentState = 1;
            }
            switch (currentState)
            {
                case 0:
                    inputX = 0;
                    inputY = 0;

                    animator.SetTrigger("Idle");

                    ChoosePlayerTarget();

                    yield return new WaitForSeconds(Random.Range(0.2f, 1f));
                    break;
                case 1:
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);

                    animator.SetTrigger("Walking");

                    ChoosePlayerTarget();

                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                case 2:
                    animator.SetTrigger("Walking");

                    ChoosePlayerTarget();

                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                // Fixes the dash direction from the target's position at this moment. Offline the
                // dash runs locally; online it is sent to every client. The loop then waits the
                // same duration before choosing again.
                case 3:
                    ChoosePlayerTarget();
                    if (player != null)
                    {
                        vectorToTarget = player.transform.position - transform.position;
                    }

                    float dashX = vectorToTarget.x;
                    float dashY = vectorToTarget.y;
                    float dashDuration = Random.Range(1.5f, 2f);

                    if (PhotonNetwork.offlineMode)
                    {
                        StartCoroutine(Dash(dashX, dashY, dashDuration));
                    }
                    else
                    {
                        photonView.RPC("Dash", PhotonTargets.All, dashX, dashY, dashDuration);   
                    }

                    yield return new WaitForSeconds(dashDuration);

                    break;
            }
        }
    }

    /// <summary>
    /// Runs on each client the RPC reaches, so all of them show the ghost trail. The inputs and
    /// isDashing only move the body in the master's Update, which applies half velocity while
    /// isDashing is true.
    /// </summary>
    [PunRPC]
    IEnumerator Dash(float dashX, float dashY, float dashDuration)
    {
        ghostingEffect.GhostEffect(20, 0.1f);

        this.inputX = dashX;
        this.inputY = dashY;
        isDashing = true;

        yield return new WaitForSeconds(dashDuration);

        isDashing = false;
    }

    /// <summary>
    /// Ignored while dead or inside the 0.1 s hit window. EnemyHealth is looked up again from the
    /// parent before damage is applied. At zero health, Dead runs locally offline, or online as a
    /// buffered RPC so clients that join later also see the death.
    /// </summary>
    public override void Hit(int damage)
    {
        if (!isDead && !hited)
        {
            hited = true;

            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);

            AudioManager.Instance.PlayerHitted();

            enemyHealth = GetComponentInParent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                if (PhotonNetwork.offlineMode)
                {
                    Dead();
                }
                else
                {
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
                }
            }
        }
    }
    
    /// <summary>
    /// Runs on every client. Effects and sound happen on each one, but knockback and the
    /// one-in-five drop roll happen only offline or on the master, so the force and the network
    /// pickups are applied once. Knockback reads angle, which only the master's Update computes.
    /// </summary>
    [PunRPC]
    public void Dead ()
    {
        isDead = true;
        animator.SetTrigger("Dead");

        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
        }

        miniMap.SetActive(false);

        InstantiateBlood();
        AudioManager.Instance.EnemyShovelEyeDead();

        if (PhotonNetwork.offlineMode)
        {
            // Force 500 opposite to angle, pushing the body away from its target.
            KnockBack(angle, 500);

            if (Random.Range(0, 5) == 0)
            {
                DropItem();
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                KnockBack(angle, 500);

                if (Random.Range(0, 5) == 0)
                {
                    DropItem();
                }
            }
        }
    }

    /// <summary>
    /// Chooses an explosion or blood with even odds. The explosion path plays a sound and spawns
    /// effect objects through TrashMan.spawn at the enemy's position. It adds a point light only
    /// when the ExplosionLight setting is 1, then shakes the camera and leaves a hole.
    /// </summary>
    public void ExplosionOrBlood()
    {
        bool isExplode = false;
                    
        if (Random.Range(0, 2) == 0)
        {
            isExplode = true;
        }

        if (isExplode)
        {
            AudioManager.Instance.Explosion();
            GameObject msExplosionClone = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);

            msExplosionClone.transform.position = transform.position;

            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
                explosionPointLight.transform.position = transform.position;
            }

            GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
            explosionParticleSystem.transform.position = transform.position;

            CameraFollow.Instance.ShakeCameraExplosion();
            InstantiateExplosionHole();
        }
        else
        {
            InstantiateBlood();
        }
    }

    /// <summary>
    /// Checks every player. Each one holding a non-sword weapon with 3 or fewer rounds adds an ammo
    /// pickup, and each with health of 1 or less adds a first aid pickup, so one death can spawn
    /// several pickups.
    /// </summary>
    public void DropItem()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject player in players)
        {
            PlayerWeapon playerWeapon = player.GetComponentInChildren<PlayerWeapon>();
            if (playerWeapon != null)
            {
                if (playerWeapon.CurrentAmmo <= 3 && playerWeapon.weaponType != PlayerWeapon.WeaponType.Sword)
                {
                    DropPickupAmmo();
                }
            }

            PlayerController playerController = player.GetComponent<PlayerController>();
            if (playerController != null)
            {
                if (playerController.Health <= 1)
                {
                    DropHealth();
                }
            }
        }
    }

    void DropPickupAmmo()
    {
        PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    /// <summary>
    /// Spawns a weapon pickup over the network at the enemy's position. If the pickup has a
    /// PickupWeapon component, it is pushed along angle with force 200.
    /// </summary>
    void DropWeapon()
    {
        GameObject weaponClone = null;
        int weapon = Random.Range(0,2);

        if (weapon == 0)
        {
            weaponClone = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (weapon == 1)
        {   
            weaponClone = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (weapon == 2)
        {   
            weaponClone = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (weapon == 3)
        {   
            weaponClone = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        PickupWeapon pickupWeapon = weaponClone.GetComponent<PickupWeapon>();
        if (pickupWeapon != null)
        {
            pickupWeapon.KnockBackReversi(weaponClone, angle, 200);
        }
    }

    void DropHealth()
    {
        PhotonNetwork.Instantiate("MSPickupFirstAid", transform.position, Quaternion.identity, 0);
    }

    /// <summary>
    /// Rotates the left-pointing unit vector by angle about z, which gives the direction opposite
    /// to angle: angle 0 gives (-1, 0), so force 500 pushes with (-500, 0). KnockBackReversi uses
    /// the right-pointing vector instead and pushes along angle.
    /// </summary>
    public void KnockBack(float angle, int force)
    {
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;

        gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
    }

    public void KnockBackReversi(float angle, int force)
    {
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
    }
    
	/// <summary>
	/// Sets facing from the quadrant of angle and flips the sprite by turning 180° about y. For
	/// example, a target at offset (-1, 1) gives 135°, so the enemy faces left. Angles of exactly
	/// 90, -90, 180 and -180 match no branch and keep the last facing.
	/// </summary>
	public void FaceRight() 
	{
		if (player != null)
		{
            //1st Quad
            if (angle > 0 && angle < 90)
            {
                facingRight = true;   
            }

            //2nd Quad
            if (angle > 90 && angle < 180)
            {
                facingRight = false;
            }

            //3rd Quad
            if (angle < -90 && angle > -180)
            {
                facingRight = false;
            }

            //4th Quad
            if (angle <= 0 && angle > -90)
            {
                facingRight = true;
            }

            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
		}
	}

    /// <summary>
    /// Instantiates locally on the client that calls it; since Dead runs on each client, each
    /// client makes its own copy.
    /// </summary>
    [PunRPC]
    public void InstantiateBlood()
    {
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }

    [PunRPC]
    public void InstantiateExplosionHole()
    {
        Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
    }
}
