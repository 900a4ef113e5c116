/*
 * Drives one networked enemy. On the master client a coroutine picks a random state every few
 * seconds: idle, wander, or chase the nearest player. Update turns that state into rigidbody
 * velocity or direct transform movement, keeps the enemy inside the Limits rectangle and turns it
 * toward its target. Hit lowers the parent EnemyHealth and, at zero, runs Dead locally offline or
 * as a buffered RPC online. Update also notices zero health by itself, so every client switches to
 * the dead tag, layer and animation. Knockback and drops run only offline or on the master, so
 * each death spawns at most one pickup.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;

public class EnemyMachineOfDeath : Enemy
{
    /// <summary>
    /// Set once the six-second removal is scheduled, so Update does not queue Invoke again on every
    /// following frame.
    /// </summary>
    private bool invokedDestroy;

    private SpriteRenderer sprite;

    private Vector2 movement;
    /// <summary>
    /// Units per second. x is also the chase speed. Wander speed is this times inputX/inputY:
    /// inputX 0.5 gives 1 unit/s along x.
    /// </summary>
    private Vector2 velocity = new Vector2(2f, 2f);

    /// <summary>
    /// Wander direction per axis, in [-1, 1]. ChangeBehaviour writes it and Update reads it.
    /// </summary>
    float inputX = 0;
    float inputY = 0;

    private Rigidbody2D enemyRigidbody2D;

    Vector3 vectorToTarget;
    /// <summary>
    /// Degrees from Atan2 toward the target, in (-180, 180]. FaceRight uses it for facing and
    /// KnockBack uses it for direction.
    /// </summary>
    float angle;

    EnemyHealth enemyHealth;

    private bool invokedDead;

    private bool facingRight = true; // For determining which way the player is currently facing.

    /// <summary>
    /// True for hitTimeReset seconds after a hit. While it is set, Hit ignores new damage.
    /// </summary>
    private bool hited;
    private float hitTime = 0.08f;
    private float hitTimeReset = 0.08f;

    Animator animator;

    public GameObject player;
    GameObject spawner;

    private int enemiesLive = 1;
    private bool isVisible;

    /// <summary>
    /// 0 idle, 1 wander, 2 chase. ChangeBehaviour sets it and Update reads it.
    /// </summary>
    private int currentState;

    Coroutine changeBehaviourCoroutine;

    public GameObject enemyCollider;

    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // Health is read from a parent object, so the enemy must sit under an EnemyHealth holder.
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

    private void Start()
    {
        // Only the master runs the AI. Other clients never start the coroutine, and their Update
        // returns before any velocity is written.
        if(PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
        }
    }

    /* da errore se distruggo l'oggetto con il parent attivo */
    void Destroy()
    {
        // Reached through Invoke by name. Offline it uses Object.Destroy; online it uses
        // PhotonNetwork.Destroy so the removal reaches every client.
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    void Update()
    {
        // Runs on every client, not only the master, so each one enters the dead state once.
        // invokedDead keeps it from repeating.
        if (enemyHealth.currentHP <= 0 && !invokedDead)
        {
            invokedDead = true;
            isDead = true;
            animator.SetTrigger("Dead");
            gameObject.tag = "EnemyDead";
            // Moves the hit collider to layer 11 and stops the AI so no new state is chosen.
            enemyCollider.layer = 11;
            if (changeBehaviourCoroutine != null)
            {
                StopCoroutine(changeBehaviourCoroutine);
            }
        }

        // Counts down each frame. After a hit at time t, further hits are refused until about t +
        // 0.08 s.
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

        // Once the GameManager reports no live enemies, this enemy is removed six seconds later.
        if (GameManager.Instance.enemiesLive == 0 && invokedDestroy == false)
        {
            invokedDestroy = true;
            Invoke("Destroy", 6);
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

        // A dead enemy gets no velocity writes here, so the force added by KnockBack is left to
        // play out.
        if (!isDead && player != null)
        {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            FaceRight();

            // State 2 moves the transform directly toward the player, with no rigidbody velocity.
            if (currentState == 2)
            {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else
            {
                // State 0 has zero inputs, so this line also stops the enemy. State 1 moves it
                // with the random inputs.
                movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
            }

            enemyRigidbody2D.velocity = movement;
        }

        if (isDead)
        {
            movement = Vector2.zero;
        }
    }

    #region CAT

    /// <summary>
    /// Keeps the nearest Player-tagged object as the target; on a tie the earlier array entry
    /// stays. With no players the old target is kept.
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
    /// Steps along vectorToTarget, which Update computed just before, at velocity.x units per
    /// second. Adventure modes follow only within 9 units, survival modes always follow, and other
    /// modes do nothing.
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
        // A missing object counts as distance 0, so range checks such as <= 9 pass when the target
        // is null.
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
        // Integer overload with an exclusive maximum, so this first idle always lasts 4 seconds.
        yield return new WaitForSeconds(Random.Range(4, 5));
        // Survival modes open with a Walking phase of 5 to 9 whole seconds before the random loop
        // starts.
        if (GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalMS ||
            GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalGB)
        {
            currentState = 1;
            animator.SetTrigger("Walking");
            yield return new WaitForSeconds(Random.Range(5, 10));
        }
        while (true)
        {
            // Chasing (state 2) can only be drawn within 9 units: Random.Range(0, 3) yields 0–2,
            // while Random.Range(0, 2) yields only 0 or 1.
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
                    // Float overload: a pause anywhere from 0.2 to 1 second.
                    yield return new WaitForSeconds(Random.Range(0.2f, 1));
                    break;
                case 1:
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    animator.SetTrigger("Walking");
                    ChoosePlayerTarget();
                    // Integer overload: wanders for 1 or 2 seconds.
                    yield return new WaitForSeconds(Random.Range(1, 3));
                    break;
                case 2:
                    ChoosePlayerTarget();
                    animator.SetTrigger("Walking");
                    // Chases for 3 or 4 seconds; Update does the moving while currentState stays
                    // 2.
                    yield return new WaitForSeconds(Random.Range(3, 5));
                    break;
            }
        }
    }

    /* Hit only if no dead and no hited */
    public override void Hit(int damage)
    {
        if (!isDead)
        {
            if (!hited)
            {
                
                // Opens the hit window before damage is applied, so a second call in the same
                // frame is ignored.
                hited = true;
                hitTime = hitTimeReset;
                FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
                AudioManager.Instance.PlayerHitted();

                // Health is looked up again before it is damaged.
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
                        // Sent through the server to everyone and buffered, so players who join
                        // later also run Dead.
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
        // Runs on every client online. Tag, layer, animation and sound change everywhere;
        // knockback and drops below run on one machine only.
        isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
        }
        // Only a kill recorded as MSMachineOfDeath plays the death sound; any other killer is
        // silent here.
        switch (killedBy)
        {
            case KilledByManager.KilledBy.MSMachineOfDeath:
                AudioManager.Instance.EnemyMachineOfDeathDead();
                break;
            default:
                break;
        }
        if (PhotonNetwork.offlineMode)
        {
            KnockBack(angle, 500);
            // Random.Range(0, 9) yields 0–8, so an item drops with a 1 in 9 chance.
            if (Random.Range(0, 9) == 0)
            {
                DropItem();
            }
        }
        else if (PhotonNetwork.isMasterClient)
        {
            KnockBack(angle, 500);
            if (Random.Range(0, 9) == 0)
            {
                DropItem();
            }
        }
    }

    public void DropItem()
    {
        DropPickupAmmo();
    }

    /* Drop pickup ammo */
    void DropPickupAmmo()
    {
        // Networked instantiate, so every client sees the pickup. z is forced to 0.
        PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    /* Drop weapon */
    void DropWeapon()
    {
        // Spawns one weapon pickup chosen by random, then pushes it along angle with force 200
        // through PickupWeapon.KnockBackReversi.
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
        PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    /* Knockback */
    public void KnockBack(float angle, int force)
    {

        // Rotating -right by angle points away from the target. With the player straight to the
        // right (angle 0), force 500 gives (-500, 0).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /* KnockBack Rome */
    public void KnockBackReversi(float angle, int force)
    {

        // Same as KnockBack but toward the target: angle 90 gives (0, force).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /// <summary>
    /// An angle of 0, or one between -90 and 90, faces right. Angles beyond ±90 face left, shown by
    /// a 180° turn around y. For example, angle 135 (target up-left) gives eulerAngles (0, 180).
    /// </summary>
    public void FaceRight()
    {
        if (player != null)
        {
            // Exact angles 90, 180 and -90 change nothing, so the enemy keeps its previous facing.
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

    /* Spawn particle sprite stain on blood place */
    [PunRPC]
    public void InstantiateBlood()
    {
        // Loads MSBloodGreen from Resources and spawns it with a plain local Instantiate at the
        // enemy's position.
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }
}
