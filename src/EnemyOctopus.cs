/*
 * Runs one networked enemy whose AI runs only on the master client. A coroutine cycles between
 * idle, random wandering and chasing the nearest player. Update applies that choice as rigidbody
 * velocity or direct transform steps, clamps the position to the Limits area and mirrors the
 * sprite toward the target. Damage goes to a parent EnemyHealth. At zero health, Dead runs locally
 * offline or as a buffered RPC online. Dead hides the minimap marker, plays killer-specific blood
 * and sound, and leaves knockback and the ammo drop to the master or offline game.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;

public class EnemyOctopus : Enemy
{
    /// <summary>
    /// Guards the six-second removal so it is scheduled once, not every frame after the enemy count
    /// hits zero.
    /// </summary>
    private bool invokedDestroy;

    private SpriteRenderer sprite;

    /// <summary>
    /// Public, so it can be tuned per prefab. x doubles as chase speed. Wander speed is velocity
    /// times input: input (-1, 0.5) gives (-2, 1) units/s.
    /// </summary>
    public Vector2 velocity = new Vector2(2f, 2f);
    private Vector2 movement;

    /// <summary>
    /// Random wander direction per axis, in [-1, 1]. Zero while idle.
    /// </summary>
    float inputX;
    float inputY;

    private Rigidbody2D enemyRigidbody2D;

    Vector3 vectorToTarget;
    /// <summary>
    /// Atan2 result in degrees, in (-180, 180]. Shared by FaceRight, KnockBack and DropWeapon.
    /// </summary>
    float angle;

    EnemyHealth enemyHealth;

    private bool invokedDead;

    private bool facingRight = true; // For determining which way the player is currently facing.
    /// <summary>
    /// Blocks damage while set. Update clears it once hitTime runs out.
    /// </summary>
    private bool hited;
    private float hitTime = 0.08f;
    private float hitTimeReset = 0.08f;

    Animator animator;

    GameObject player;

    private int enemiesLive = 1;
    private bool isVisible;

    /// <summary>
    /// 0 idle, 1 wander, 2 chase.
    /// </summary>
    private int currentState;

    Coroutine changeBehaviourCoroutine;

    public GameObject enemyCollider;

    /// <summary>
    /// Minimap marker object. Dead hides it.
    /// </summary>
    public GameObject miniMap;

    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // EnemyHealth is found on a parent, not on this object.
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

    private void Start()
    {
        // Non-master clients never start the AI, so only the master decides the states.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
        }
    }

    /* da errore se distruggo l'oggetto con il parent attivo */
    void Destroy()
    {
        // Invoked by name from Update. It picks local or networked destruction to match the
        // connection mode.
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
        // Checked on every client so a remote copy also turns dead once health reaches zero.
        // invokedDead stops repeats.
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

        // After a hit, hitTime restarts at 0.08 and the next hit is accepted once it falls to
        // zero.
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

        // With no enemies left in the GameManager count, removal is scheduled six seconds out.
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

        // Nothing here runs once dead, so the knockback force from Dead is not overwritten by a
        // velocity write.
        if (!isDead && player != null)
        {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            FaceRight();

            // During a chase the transform is moved directly, with no rigidbody velocity.
            if (currentState == 2)
            {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else
            {
                // Gives zero velocity in state 0 and the random wander velocity in state 1.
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
    /// Scans all Player-tagged objects for the closest one. Equal distances keep the earlier entry,
    /// and an empty scene leaves player unchanged.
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
    /// Moves at velocity.x units per second along vectorToTarget, which Update set this frame.
    /// Adventure modes require the target within 9 units; survival modes chase at any range.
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
        // Returns 0 for a null object, so a null target counts as within range.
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
        // Targets the nearest player first, then idles 4 to 5 seconds (float overload).
        ChoosePlayerTarget();
        inputX = 0;
        inputY = 0;

        animator.SetTrigger("Idle");
        yield return new WaitForSeconds(Random.Range(4f, 5f));
        // In survival modes a Walking phase of 5 to 10 seconds comes before the loop.
        if (GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalMS ||
            GameManager.Instance.gameModeType == GameManager.GameModeType.SurvivalGB)
        {
            currentState = 1;
            animator.SetTrigger("Walking");
            yield return new WaitForSeconds(Random.Range(5f, 10f));
        }
        while (true)
        {
            // Within 9 units the draw is 0, 1 or 2. Farther out it is only 0 or 1, so chasing
            // never starts at range.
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
                    // Idle lasts 0.2 to 1 second. The nearest player was just picked again.
                    yield return new WaitForSeconds(Random.Range(0.2f, 1));
                    break;
                case 1:
                    // Each axis gets an independent value in [-1, 1]. With velocity (2, 2), the
                    // wander speed is up to 2 units/s per axis.
                    inputX = (Random.Range(-1f, 1f));
                    inputY = (Random.Range(-1f, 1f));
                    animator.SetTrigger("Walking");
                    ChoosePlayerTarget();
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                case 2:
                    ChoosePlayerTarget();
                    animator.SetTrigger("Walking");
                    // Chasing lasts 3 to 5 seconds while Update moves the enemy toward the target.
                    yield return new WaitForSeconds(Random.Range(3f, 5f));
                    break;
            }
        }
    }

    /* Hit only if no dead and no hited */
    public override void Hit(int damage)
    {
        // Damage counts only while alive and outside the hit window.
        if (!isDead)
        {
            if (!hited)
            {
               
                hited = true;
                hitTime = hitTimeReset;
                FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
                AudioManager.Instance.PlayerHitted();
                // EnemyHealth is fetched again; the zero-HP check below reads it after Damage.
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
                        // Online, Dead is sent via the server to all clients and buffered for late
                        // joiners.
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
        // Every client runs this block online. The knockback and drop at the end are limited to
        // offline play or the master.
        isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
        }
        // Hides the minimap marker for the dead enemy.
        miniMap.SetActive(false);
        // Blood and death sound only for kills recorded as MSOctopus or GBEnemyTurtle; other kills
        // skip both.
        switch (killedBy)
        {
            case KilledByManager.KilledBy.MSOctopus:
                InstantiateBlood();
                AudioManager.Instance.EnemyShovelEyeDead();
                break;
            case KilledByManager.KilledBy.GBEnemyTurtle:
                InstantiateBlood();
                AudioManager.Instance.EnemyShovelEyeDead();
                break;
            default:
                break;
        }
        if (PhotonNetwork.offlineMode)
        {
            KnockBack(angle, 500);
            // A 1 in 9 chance, since Random.Range(0, 9) yields 0–8.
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

    /// <summary>
    /// Coin flip via Random.Range(0, 2). One side plays the explosion sound, spawns pooled
    /// explosion effects (with a light only when the ExplosionLight setting is 1), shakes the
    /// camera and leaves a hole. The other side only spawns blood.
    /// </summary>
    public void ExplosionOrBlood()
    {
        bool explode = false;
        if (Random.Range(0, 2) == 0)
        {
            explode = true;
        }
        if (explode)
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
        else
        {
            InstantiateBlood();
        }
    }

    /// <summary>
    /// Always drops ammo; the odds are decided by the caller, Dead.
    /// </summary>
    public void DropItem()
    {
        DropPickupAmmo();
    }

    /* Drop pickup ammo */
    void DropPickupAmmo()
    {
        // Created through PhotonNetwork so every client sees it, at the enemy's x and y with z 0.
        PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }



    /* Drop weapon */
    void DropWeapon()
    {
        // Chooses a weapon pickup by random, spawns it over the network and pushes it along angle
        // with force 200.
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

        // Pushes away from the target by rotating -right by angle. Angle 90 (target above) with
        // force 500 gives (0, -500).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /* KnockBack Rome */
    public void KnockBackReversi(float angle, int force)
    {

        // Pushes toward the target instead: angle 0 gives (force, 0).
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /// <summary>
    /// Chooses a side from angle and mirrors by setting y rotation to 0 or 180. Angle -45 (target
    /// down-right) faces right; angle -135 faces left.
    /// </summary>
    public void FaceRight()
    {
        if (player != null)
        {
            // Straight up, down or left the previous facing is kept.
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
        // Local Instantiate of the MSBloodGreen resource, so only the client running it gets the
        // stain.
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }


    [PunRPC]
    public void InstantiateExplosionHole()
    {

        // Local Instantiate of the MSExplosionHole resource at the enemy's position.
        Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
    }
}
