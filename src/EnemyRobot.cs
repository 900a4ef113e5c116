/*
 * Runs a networked shooting enemy. The master client runs the idle/wander/chase coroutine, moves
 * and clamps the enemy, and every 4 to 8 seconds fires a burst from its machine gun. A burst fires
 * only when a player is within 8 units, alive, and first hit by a linecast. The burst is started
 * locally offline or by RPC with a shared seed online. The target's position is streamed through
 * OnPhotonSerializeView and copied into the weapon each frame on every client. Death is detected
 * from the parent EnemyHealth, then Dead explodes the enemy, removes its gun and may drop ammo or
 * health for players who are low.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;

public class EnemyRobot : Enemy
{
    /// <summary>
    /// Makes sure the six-second removal is queued only once.
    /// </summary>
    private bool invokedDestroy;

    private SpriteRenderer sprite;

    /// <summary>
    /// Public speed in units per second. x is also the chase speed. The wander velocity is velocity
    /// times inputX/inputY.
    /// </summary>
    public Vector2 velocity = new Vector2(2f, 2f);
    private Vector2 movement;

    float inputX;
    float inputY;

    private Rigidbody2D enemyRigidbody2D;

    Vector3 vectorToTarget;
    /// <summary>
    /// Atan2 angle to the target in degrees, in (-180, 180]. Drives facing and knockback.
    /// </summary>
    float angle;

    EnemyHealth enemyHealth;

    private bool invokedDead;

    private bool facingRight = true; // For determining which way the player is currently facing.

    /// <summary>
    /// Set for hitTimeReset seconds after each hit; Hit ignores damage meanwhile.
    /// </summary>
    private bool hited;
    private float hitTime = 0.08f;
    private float hitTimeReset = 0.08f;

    Animator animator;

    GameObject player;

    private int enemiesLive = 1;
    /// <summary>
    /// 0 idle, 1 wander, 2 chase.
    /// </summary>
    private int currentState;
    private bool isVisible;

    Coroutine changeBehaviourCoroutine;

    public GameObject enemyCollider;

    /// <summary>
    /// Weapon child that fires the bursts. Each frame it receives playerPosition, and FaceRight
    /// resets its flip timer.
    /// </summary>
    public EnemyVertebralSkullWeapon enemyRobotMachineGun01;

    /// <summary>
    /// The first burst comes at least 10 seconds after spawning. Later gaps are drawn from 4 to 8
    /// seconds.
    /// </summary>
    float elapsedTimeToShootReset = 10;
    float elapsedTimeToShoot;

    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // Health comes from a parent EnemyHealth.
        enemyHealth = GetComponentInParent<EnemyHealth>();
        
    }

    private void Start()
    {
        // The AI coroutine exists only on the master and only for a living enemy.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
        }
    }

    /* da errore se distruggo l'oggetto con il parent attivo */
    void Destroy()
    {
        // Called through Invoke by name. It uses local or Photon destruction depending on offline
        // mode.
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    float elapsedTime;
    float elapsedTimeReset;
    /// <summary>
    /// Target position that is streamed to other clients and handed to the weapon for aiming.
    /// </summary>
    public Vector3 playerPosition;
    public GameObject miniMap;

    void Update()
    {
        // Every client checks health here, so each enters the dead state once.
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
        // Runs before the master-only return, so non-master clients also aim at the synced
        // playerPosition.
        enemyRobotMachineGun01.playerPosition = playerPosition;
        // A hit restarts this 0.08-second window; Hit accepts damage again once it reaches zero.
        hitTime -= Time.deltaTime;

        if (hited && hitTime <= 0)
        {
            hited = false;
        }

        /* SOLO MASTER CLIENT */
        if (PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        // Removal six seconds after the GameManager count of live enemies reaches zero.
        if (GameManager.Instance.enemiesLive == 0 && invokedDestroy == false)
        {
            invokedDestroy = true;
            Invoke("Destroy", 6);
        }

        // With no target, the master searches every frame until a player exists. With a target,
        // its position becomes the synced value.
        if (player == null)
        {
            ChoosePlayerTarget();
        }
        else
        {
            playerPosition = player.transform.position;
        }

        if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
        {
            isVisible = true;
        }
        else
        {
            isVisible = false;
        }

        /* Clamp enemy in limit areas */
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));

        // Dead enemies skip this block, so the knockback force is not overwritten.
        if (!isDead && player != null)
        {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            FaceRight();

            if (currentState == 2)
            {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else
            {
                movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
            }

            enemyRigidbody2D.velocity = movement;

            // Accumulates only while alive and targeting.
            elapsedTimeToShoot += Time.deltaTime;
            // Fires when the target is within 8 units, alive, the timer has run out, and the
            // linecast reaches a Player first. If the line is blocked, the timer keeps running and
            // the burst fires as soon as it clears.
            if (GetDistance(player, this.gameObject) <= 8 && player.GetComponent<PlayerController>().isDead == false &&
                elapsedTimeToShoot >= elapsedTimeToShootReset && RaycastingCurrentPlayer() == true)
            {
                ChoosePlayerTarget();
                elapsedTimeToShoot = 0;
                // Next gap: any value from 4 to 8 seconds.
                elapsedTimeToShootReset = Random.Range(4f, 8f);

                // The tick count becomes a seed shared by every client that runs the burst.
                string seed = System.Environment.TickCount.ToString();
                if (PhotonNetwork.offlineMode)
                {
                    StartCoroutine(AttackAngleMachineGun(Random.Range(2, 5), seed));
                }
                else
                {
                    // The burst has 2 to 4 bullets (integer Range, exclusive maximum), sent to all
                    // clients with the same seed.
                    photonView.RPC("AttackAngleMachineGun", PhotonTargets.All, Random.Range(2, 5), seed);
                }
            }
            else if (GetDistance(player, this.gameObject) > 8 && player.GetComponent<PlayerController>().isDead == false &&
                elapsedTimeToShoot >= elapsedTimeToShootReset)
            {
                // Out of range: the timer is reset and the nearest player is picked again without
                // firing.
                ChoosePlayerTarget();
                elapsedTimeToShoot = 0;
                elapsedTimeToShootReset = Random.Range(4f, 8f);
            }
        }

        if (isDead)
        {
            movement = Vector2.zero;
        }
    }

    [PunRPC]
    IEnumerator AttackAngleMachineGun(int bulletCount, string seed)
    {
        // Each call seeds its own System.Random from the seed string's hash, so the burst's angles
        // come from that shared seed.
        System.Random pseudoRandom = new System.Random(seed.GetHashCode());
        for (int i = 0; i < bulletCount; i++)
        {
            // Bullets are skipped once dead, with no wait, so the loop ends at once.
            if (!isDead)
            {
                // Next(-9, 9) yields -9 to 8, passed to the weapon's Attack. Shots are 0.2 s
                // apart, so a 4-bullet burst takes about 0.8 s.
                enemyRobotMachineGun01.Attack(pseudoRandom.Next(-9, 9));
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    #region CAT

    /// <summary>
    /// Chooses the closest Player-tagged object; ties keep the earlier one. With none found, player
    /// stays unchanged.
    /// </summary>
    public void ChoosePlayerTarget()
    {
        float distance = 0;
        float newDistance = 0;
        var players = GameObject.FindGameObjectsWithTag("Player");
        if (players.Length > 1)
        {
            player = players[0];
            distance = GetDistance(this.gameObject, players[0]);
            for (int i = 1; i < players.Length; i++)
            {
                newDistance = GetDistance(this.gameObject, players[i]);
                if (newDistance < distance)
                {
                    distance = newDistance;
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
    /// Steps along vectorToTarget from Update at velocity.x units per second. Adventure modes chase
    /// only within 9 units; survival modes always chase.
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
            default:
                break;
        }
    }

    #endregion

    /* Return distance between two valid object */
    private float GetDistance(GameObject first, GameObject second)
    {
        // A null argument gives 0, so a null target counts as in range.
        if (first == null || second == null)
        {
            return 0;
        }
        else
        {
            return Vector2.Distance(first.transform.position, second.transform.position);
        }
    }

    /* Simple AI behaviour */
    IEnumerator ChangeBehaviour()
    {
        ChoosePlayerTarget();
        inputX = 0;
        inputY = 0;
        animator.SetTrigger("Idle");
        // Opening idle of 4 to 5 seconds after the first target pick.
        yield return new WaitForSeconds(Random.Range(4f, 5f));
        // Survival modes add a 5 to 10 second Walking phase before the loop.
        if (GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalMS ||
            GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalGB)
        {
            currentState = 1;
            animator.SetTrigger("Walking");
            yield return new WaitForSeconds(Random.Range(5f, 10f));
        }
        while (true)
        {
            // Within 9 units all three states can be drawn. Farther away only idle or wander can
            // be drawn.
            if (GetDistance(this.gameObject, player) <= 9)
            {
                currentState = Random.Range(0, 3);
            }
            else
            {
                currentState = Random.Range(0, 2);
            }
            switch (currentState)
            {
                case 0:
                    inputX = 0;
                    inputY = 0;
                    animator.SetTrigger("Idle");
                    ChoosePlayerTarget();
                    yield return new WaitForSeconds(Random.Range(0.2f, 1));
                    break;
                case 1:
                    // Unlike idle and chase, wandering does not pick a new target.
                    inputX = (Random.Range(-1f, 1f));
                    inputY = (Random.Range(-1f, 1f));
                    animator.SetTrigger("Walking");
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                case 2:
                    animator.SetTrigger("Walking");
                    ChoosePlayerTarget();
                    // Chasing lasts 1 to 3 seconds here.
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
            }
        }
    }

    /* Hit only if no dead and no hited */
    public override void Hit(int damage)
    {
        // No damage once dead or during the hit window.
        if (!isDead)
        {
            if (!hited)
            {
               
                hited = true;
                hitTime = hitTimeReset;
                FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
                AudioManager.Instance.PlayerHitted();
                // EnemyHealth is re-read; the zero check below sees the value after Damage.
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
                        // Buffered RPC through the server, so every client, including later
                        // joiners, runs Dead.
                        photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
                    }
                }
            }
        }
    }

    /* Dead sequence */
    [PunRPC]
    public void Dead()
    {
        // Runs on all clients online. The explosion and removal of the gun happen everywhere;
        // knockback and drops only offline or on the master.
        isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
        }
        miniMap.SetActive(false);
        Explosion();
        if (enemyRobotMachineGun01 != null)
        {
            // The gun object is destroyed locally on each client that runs Dead.
            Destroy(enemyRobotMachineGun01.gameObject);
        }
        if (PhotonNetwork.offlineMode)
        {
            KnockBack(angle, 500);
            // Random.Range(0, 5) yields 0–4, so DropItem runs with a 1 in 5 chance.
            if (Random.Range(0, 5) == 0)
            {
                DropItem();
            }
        }
        else if (PhotonNetwork.isMasterClient)
        {
            KnockBack(angle, 500);
            if (Random.Range(0, 5) == 0)
            {
                DropItem();
            }
        }
    }

    /// <summary>
    /// Plays the explosion sound, spawns pooled explosion effects at the enemy, adds a point light
    /// only when the ExplosionLight setting is 1, shakes the camera and leaves a hole.
    /// </summary>
    public void Explosion()
    {
        AudioManager.Instance.Explosion();

        GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
        explosion.transform.position = transform.position;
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

    /// <summary>
    /// Checks each player separately. Ammo drops for any player with 3 or fewer rounds in a non-Gun
    /// weapon, and first aid for any player at 1 health or less. Two low players can cause two
    /// drops of the same kind.
    /// </summary>
    public void DropItem()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
        foreach (var item in gameObjects)
        {
            PlayerWeapon playerWeapon = item.GetComponentInChildren<PlayerWeapon>();
            if (playerWeapon != null)
            {
                if (playerWeapon.CurrentAmmo <= 3 && playerWeapon.weaponType != PlayerWeapon.WeaponType.Gun)
                {
                    DropPickupAmmo();
                }
            }
            PlayerController playerController = item.GetComponent<PlayerController>();
            if (playerController != null)
            {
                if (playerController.Health <= 1)
                {
                    DropHealth();
                }
            }
        }
    }

    /* Drop pickup ammo */
    void DropPickupAmmo()
    {
        // Networked pickup at the enemy's x and y with z 0.
        PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    /* Drop weapon */
    void DropWeapon()
    {
        // Spawns a randomly chosen weapon pickup over the network and pushes it along angle with
        // force 200.
        GameObject weaponToDrop = null;
        int random = Random.Range(0, 2);
        if (random == 0)
        {
            weaponToDrop = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (random == 1)
        {
            weaponToDrop = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (random == 2)
        {
            weaponToDrop = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (random == 3)
        {
            weaponToDrop = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        PickupWeapon pickupWeapon = weaponToDrop.GetComponent<PickupWeapon>();
        if (pickupWeapon != null)
        {
            pickupWeapon.KnockBackReversi(weaponToDrop, angle, 200);
        }
    }

    /* Drop health */
    void DropHealth()
    {
        // Networked first-aid pickup at the enemy's current position.
        PhotonNetwork.Instantiate("MSPickupFirstAid", transform.position, Quaternion.identity, 0);
    }

    /* Knockback */
    public void KnockBack(float angle, int force)
    {

        // Force away from the target: angle 180 (target to the left) with force 500 gives (500,
        // 0).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /* KnockBack Rome */
    public void KnockBackReversi(float angle, int force)
    {
        // Force toward the target: angle -90 gives (0, -force).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    public void FaceRight()
    {
        if (player != null)
        {
            // Remembered so a change of side can be detected below.
            bool wasFacingRight = facingRight;

            // Angles of exactly ±90 or 180 leave the facing unchanged.
            if (angle > 0 && angle < 90)
            {
                facingRight = true;
            }
            if (angle > 90 && angle < 180)
            {
                facingRight = false;
            }

            if (angle < -90 && angle > -180)
            {
                facingRight = false;
            }

            if (angle <= 0 && angle > -90)
            {
                facingRight = true;
            }

            // Left is shown by turning 180 degrees around y. For example, angle 120 gives
            // eulerAngles (0, 180).
            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            // On any flip, the weapon's elapsedTimeToFlip is reset to 0.
            if(wasFacingRight != facingRight)
            {
                enemyRobotMachineGun01.elapsedTimeToFlip = 0;
            }
        }
    }

    /* Spawn particle sprite stain on blood place */
    [PunRPC]
    public void InstantiateBlood()
    {
        // Spawns MSBloodGreen with a local Instantiate at the enemy's position.
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Photon callback for the observed view. It only forwards to SerializeState.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    /// <summary>
    /// The owner writes playerPosition and the others read it. A single value is sent, so read and
    /// write stay in the same order.
    /// </summary>
    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(playerPosition);
        }
        else
        {
            // Reader/receiver/client
            playerPosition = (Vector3)stream.ReceiveNext();
        }
    }

    [PunRPC]
    public void InstantiateExplosionHole()
    {

        // Local Instantiate of the MSExplosionHole resource where the enemy stands.
        Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
    }

    #region LINE CAST

    /// <summary>
    /// Needs a non-null player. Update calls it only when one is set.
    /// </summary>
    public bool RaycastingCurrentPlayer()
    {
        bool valid = false;
        RaycastHit2D hit;

        // Casts from 0.4 above this enemy to 0.4 above the player. The result is true only if the
        // first collider hit is tagged Player, so anything in between blocks the shot.
        hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y+0.4f),
            new Vector2(player.transform.position.x, player.transform.position.y+0.4f), 9);

        if (hit)
        {
            Debug.Log("spotted: " + hit.collider.gameObject.tag);
            if (hit.collider.gameObject.tag.Equals("Player"))
            {
                valid = true;
            }
            else
            {
                valid = false;
            }
        }
        else
        {
            valid = false;
        }

        return valid;
    }

    #endregion
}
