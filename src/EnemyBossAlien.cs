/*
 * Runs a boss enemy. On the master client a coroutine keeps picking a random state: idle, chase,
 * wander, dash, or one of three firing patterns. Update turns that state into rigidbody velocity
 * or a direct transform step each frame, and keeps the boss inside set limits. The target is the
 * nearest object tagged Player, and its position is passed every frame to the weapon component,
 * which aims and spawns bullets. Attacks and death run locally when offline and through Photon
 * RPCs when online. Only the target's number and position travel through the photon stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy Boss Alien Behaviour
/// </summary>
public class EnemyBossAlien : Enemy
{
    /// <summary>
    /// Set once removal has been scheduled after all enemies are gone, so Update calls Invoke only
    /// one time.
    /// </summary>
    private bool invokedDestroy;
    private SpriteRenderer sprite;
    /// <summary>
    /// Velocity written to the rigidbody each frame on the master; it is zero while chasing and
    /// after death.
    /// </summary>
    private Vector2 movement;

    /// <summary>
    /// Direction factors in the range -1 to 1, set by the behaviour coroutine and scaled by
    /// velocity in Update (doubled while dashing).
    /// </summary>
    private float inputX;
    private float inputY;

    private Rigidbody2D enemyRigidbody2D;

    /// <summary>
    /// Recomputed each frame on the master from the boss to the target; angle is in degrees from
    /// Atan2, so it lies between -180 and 180, and FaceRight and DropWeapon read it.
    /// </summary>
    private Vector3 vectorToTarget;
    private float angle;

    private EnemyHealth enemyHealth;

    /// <summary>
    /// Guards the one-time death setup in Update.
    /// </summary>
    private bool invokedDead;

    /// <summary>
    /// Short invulnerability flag set by Hit and cleared in Update once hitTime runs down.
    /// </summary>
    private bool hited;

    /// <summary>
    /// Speed per axis; the chase step uses only x.
    /// </summary>
    public Vector2 velocity = new Vector2(2f, 2f);
    
    private bool facingRight = true;

    private Animator animator;

    private GameObject player;

    /// <summary>
    /// On the master this is copied from the target each frame; on other clients it arrives through
    /// SerializeState. Either way Update forwards it to the weapon.
    /// </summary>
    public Vector3 playerPosition;
    public byte playerNumber;

    private int enemiesLive = 1;

    /// <summary>
    /// Holds 0 to 6, set by ChangeBehaviour; Update only tells state 1 (chase) apart from the rest.
    /// </summary>
    private int currentState;

    public bool isVisible;

    public GameObject enemyCollider;

    private bool isDashing;

    private GhostingEffect ghostingEffect;

    public EnemyBossAlienWeapon enemyBossAlienWeapon;

    /// <summary>
    /// Counts down every frame; Hit resets it to hitTimeReset, so a second hit within 0.1 s is
    /// ignored.
    /// </summary>
    private float hitTime = 0.1f;
    private float hitTimeReset = 0.1f;

    /// <summary>
    /// Latched true the first time the renderer check in Update passes and never cleared here; it
    /// widens the state roll to include the three attacks.
    /// </summary>
    private bool canAttack;

    public GameObject miniMap;

    /// <summary>
    /// Handle kept so that death can stop the behaviour loop; it stays null on clients that never
    /// start it.
    /// </summary>
    private Coroutine changeBehaviourCoroutine;

    /// <summary>
    /// EnemyHealth is looked up on this object and its parents, unlike the other components.
    /// </summary>
    void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        enemyHealth = GetComponentInParent<EnemyHealth>();
        ghostingEffect = GetComponent<GhostingEffect>();
    }

    void Start()
    {
        // Only the master client runs the state machine, and only if the boss still has health
        // when it spawns.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
        }
    }

    /// <summary>
    /// Reached by name through Invoke in Update. Offline it destroys the local object; online
    /// PhotonNetwork.Destroy removes the networked object.
    /// </summary>
    void Destroy()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy(this.gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    void Update()
    {
        
        // This runs before the master-only check, so every client switches the boss to its dead
        // state (animation, tag, collider on layer 11) once it sees health at or below zero;
        // invokedDead keeps this to one time.
        if (enemyHealth.currentHP <= 0 && !invokedDead)
        {
            invokedDead = true;
            this.isDead = true;
            animator.SetTrigger("Dead");
            gameObject.tag = "EnemyDead";
            enemyCollider.layer = 11;
            if (changeBehaviourCoroutine != null)
            {
                StopCoroutine(changeBehaviourCoroutine);
            }
        }

        hitTime -= Time.deltaTime;

        if (hited && hitTime <= 0)
        {
            hited = false;
        }

        // Forwarded on every client, so the weapon aims on non-master clients too, using the
        // streamed position.
        enemyBossAlienWeapon.playerPosition = playerPosition;


        // Target tracking, visibility, clamping and movement below run only on the master client.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        // When the game manager reports no live enemies, the boss is removed 6 seconds later,
        // scheduled only once.
        if (GameManager.Instance.enemiesLive == 0 && !invokedDestroy)
        {
            invokedDestroy = true;
            Invoke("Destroy", 6f);
        }

        // The target is re-chosen only when the current one is null; otherwise its position and
        // number are refreshed for streaming.
        if (player == null)
        {
            ChoosePlayerTarget();
        }
        else
        {
            this.playerPosition = player.transform.position;
            this.playerNumber = player.GetComponent<PlayerController>().playerNumber;
        }


        if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
        {
            isVisible = true;
            if (!canAttack)
            {
                canAttack = true;
            }
        }
        else
        {
            isVisible = false;
        }

        // Keeps the boss inside the rectangle from Limits; for example with limits -10 and 10, an
        // x of 12 becomes 10.
        float clampX = Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyBossMinPosX, Limits.Instance.clampEnemyBossMaxPosX);
        float clampY = Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyBossMinPosY, Limits.Instance.clampEnemyBossMaxPosY);
        transform.position = new Vector2(clampX, clampY);

        if (!isDead && player != null)
        {
            // For example, a target straight above the boss gives Atan2(1, 0), which is 90
            // degrees.
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            // Chase moves the transform directly, with no rigidbody velocity.
            if (currentState == 1)
            {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else
            {
                if (isDashing)
                {
                    // Dashing doubles the speed; with velocity (2, 2), inputX 0.5 and inputY -1
                    // this gives (2, -4).
                    movement = new Vector2(velocity.x * 2 * inputX, velocity.y * 2 * inputY);
                }
                else
                {
                    movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
                }
            }

            // In state 1 this writes zero, so the rigidbody adds no motion on top of the chase
            // step.
            enemyRigidbody2D.velocity = movement;
        }

        // Disable movement on death

        if (isDead)
        {
            // Clears the stored vector and the rigidbody's velocity, so the dead boss stops.
            movement = Vector2.zero;
            enemyRigidbody2D.velocity = movement;
        }
        
    }

    /// <summary>
    /// Scans all Player-tagged objects for the nearest one; because the comparison is strict, a tie
    /// keeps the earlier object. If none are found, the previous target is left as it was.
    /// </summary>
    public void ChoosePlayerTarget()
    {
        float nearestDistance = 0;
        float distance = 0;

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        if (players.Length > 1)
        {
            player = players[0];
            nearestDistance = GetDistance(gameObject, players[0]);
            for (int i = 1; i < players.Length; i++)
            {
                distance = GetDistance(gameObject, players[i]);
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

    public void ChasePlayer()
    {
        // Adventure modes chase only within 8 units, survival modes chase at any distance, and any
        // other mode does nothing. Each frame the boss moves velocity.x times deltaTime, for
        // example 2 × 0.016 = 0.032 units toward the target.
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                if (GetDistance(gameObject, player) <= 8)
                {
                    this.transform.position += (vectorToTarget.normalized * this.velocity.x * Time.deltaTime);
                }
                break;
            case GameManager.GameModeType.GBAdventure:
                if (GetDistance(gameObject, player) <= 8)
                {
                    this.transform.position += (vectorToTarget.normalized * this.velocity.x * Time.deltaTime);
                }
                break;
            case GameManager.GameModeType.SurvivalMS:
                this.transform.position += (vectorToTarget.normalized * this.velocity.x * Time.deltaTime);
                break;
            case GameManager.GameModeType.SurvivalGB:
                this.transform.position += (vectorToTarget.normalized * this.velocity.x * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Returns 0 when either object is null, which passes the range check in ChasePlayer; only x
    /// and y are compared.
    /// </summary>
    float GetDistance(GameObject first, GameObject second)
    {
        if (first == null || second == null)
        {
            return 0f;
        }
        return Vector2.Distance(first.transform.position, second.transform.position);
    }

    /// <summary>
    /// Plays the cut-scene audio and spawns the canvas prefab, loaded from Resources by name, at
    /// the origin.
    /// </summary>
    public void PlayCutScene()
    {
        AudioManager.Instance.CutScene();
        Instantiate(Resources.Load("CanvasCutSceneBoss01"), Vector2.zero, Quaternion.identity);
    }

    /// <summary>
    /// The boss starts with no movement and waits 4 to 5 s before its first choice. After that the
    /// loop picks a state, acts, and yields for that state's duration, and it ends only through
    /// StopCoroutine. During attack waits inputX and inputY keep their last values, so the boss
    /// keeps moving as it did in the previous movement state.
    /// </summary>
    IEnumerator ChangeBehaviour()
    {
        ChoosePlayerTarget();

        inputX = 0f;
        inputY = 0f;

        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 5f));

        while (true)
        {
            // The integer Range excludes its maximum: 0 to 6 once canAttack is set, otherwise only
            // the movement states 0 to 3.
            if (canAttack)
            {
                currentState = UnityEngine.Random.Range(0, 7);
            }
            else
            {
                currentState = UnityEngine.Random.Range(0, 4);
            }


            switch (currentState)
            {
                case 0: // Idle
                    inputX = 0f;
                    inputY = 0f;

                    yield return new WaitForSeconds(UnityEngine.Random.Range(.2f, 1f));
                    break;

                // The movement itself happens in Update for as long as currentState stays 1.
                case 1: // Follow Target
                    ChoosePlayerTarget();
                    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
                    break;

                case 2: // Keep Moving
                    // The float Range includes both ends, so both the direction and the speed
                    // vary.
                    inputX = UnityEngine.Random.Range(-1f, 1f);
                    inputY = UnityEngine.Random.Range(-1f, 1f);

                    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));

                    break;

                // isDashing doubles the speed in Update for 1.5 to 2 s and is reset before the
                // next choice.
                case 3: // Dash

                    ghostingEffect.GhostEffect(20, 0.1f);

                    inputX = UnityEngine.Random.Range(-1f, 1f);
                    inputY = UnityEngine.Random.Range(-1f, 1f);
                    isDashing = true;

                    yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2f));

                    isDashing = false;
                    break;

                // Offline the firing coroutine starts here; online the RPC to All makes each
                // client run it and spawn its own bullets, 8 to 12 of them.
                case 4: // Weapon Attack Player


                    ChoosePlayerTarget();

                    if (!playerIsDead())
                    {
                        if (PhotonNetwork.offlineMode)
                        {
                            StartCoroutine(this.WeaponAttackPlayer(UnityEngine.Random.Range(8, 13)));
                        }
                        else
                        {
                            base.photonView.RPC("WeaponAttackPlayer", PhotonTargets.All, UnityEngine.Random.Range(8, 13));
                        }
                    }

                    yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
                    break;

                // Fires 4 to 6 eight-way rings, routed offline or online in the same way as the
                // aimed attack.
                case 5: // Weapon Attack Angle


                    if (!playerIsDead())
                    {
                        if (PhotonNetwork.offlineMode)
                        {
                            StartCoroutine(this.WeaponAttackRadial(UnityEngine.Random.Range(4, 7)));
                        }
                        else
                        {
                            base.photonView.RPC("WeaponAttackRadial", PhotonTargets.All, UnityEngine.Random.Range(4, 7));
                        }
                    }

                    yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
                    break;

                // Fires 20 to 29 spiral shots.
                case 6: // Weapon Attack Spiral


                    if (!playerIsDead())
                    {
                        if (PhotonNetwork.offlineMode)
                        {
                            StartCoroutine(this.WeaponAttackEspiral(UnityEngine.Random.Range(20, 30)));
                        }
                        else
                        {
                            base.photonView.RPC("WeaponAttackEspiral", PhotonTargets.All, UnityEngine.Random.Range(20, 30));
                        }
                    }

                    yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 4f));
                    break;
            }

        }
    }

    /// <summary>
    /// Returns false when there is no target, so an attack still fires.
    /// </summary>
    public bool playerIsDead()
    {
        bool isPlayerDead = false;
        if (player != null)
        {
            isPlayerDead = player.GetComponent<PlayerController>().isDead;
        }

        return isPlayerDead;
    }

    [PunRPC]
    IEnumerator WeaponAttackPlayer(int bulletCount)
    {

        // One aimed bullet every 0.5 s, so 8 bullets fire from 0 to 3.5 s, which can outlast the 2
        // to 3 s state wait. After death the remaining iterations pass without waiting.
        for (int i = 0; i < bulletCount; i++)
        {
            if (!isDead)
            {
                enemyBossAlienWeapon.AttackAnglePlayer();
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    [PunRPC]
    IEnumerator WeaponAttackRadial(int numberOfAttacks)
    {
        // Eight bullets 45 degrees apart per ring, one ring every 0.7 s; 4 rings end at 2.1 s.
        for (int i = 0; i < numberOfAttacks; i++)
        {
            if (!isDead)
            {
                enemyBossAlienWeapon.AttackAngle(0);
                enemyBossAlienWeapon.AttackAngle(45);
                enemyBossAlienWeapon.AttackAngle(90);
                enemyBossAlienWeapon.AttackAngle(135);
                enemyBossAlienWeapon.AttackAngle(180);
                enemyBossAlienWeapon.AttackAngle(225);
                enemyBossAlienWeapon.AttackAngle(270);
                enemyBossAlienWeapon.AttackAngle(315);
                yield return new WaitForSeconds(0.7f);
            }
        }
    }

    [PunRPC]
    IEnumerator WeaponAttackEspiral(int numberOfAttacks)
    {
        // Each shot turns by 25 degrees: 0, 25, and so on; shot 15 is at 350, and 29 shots end at
        // 700, which is almost two turns.
        for (int i = 0; i < numberOfAttacks; i++)
        {
            if (!isDead)
            {
                enemyBossAlienWeapon.AttackAngle(i * 25);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Hits are ignored while the boss is dead or inside the hit window. Drop counts use Range(2,
    /// 4) in the loop condition, which is drawn again on each pass: passes 0 and 1 always run, and
    /// pass 2 runs only when the draw is 3, so 2 or 3 items drop. Each drop is ammo or health,
    /// placed at an integer offset from -2 to 1 on each axis.
    /// </summary>
    public override void Hit(int damage)
    {
        if (!this.isDead && !hited)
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

                    for (int i = 0; i < UnityEngine.Random.Range(2, 4); i++)
                    {
                        StartCoroutine(this.DropItem(
                            UnityEngine.Random.Range(0, 2),
                            new Vector2(transform.position.x + UnityEngine.Random.Range(-2, 2), transform.position.y + UnityEngine.Random.Range(-2, 2))));
                    }
                }
                else
                {
                    // Sent buffered through the server, so clients that join later also receive
                    // the death; only the master schedules drops, because network instantiation
                    // creates them for everyone.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);

                    if (PhotonNetwork.isMasterClient)
                    {
                        for (int i = 0; i < UnityEngine.Random.Range(2, 4); i++)
                        {
                            StartCoroutine(this.DropItem(
                                UnityEngine.Random.Range(0, 2),
                                new Vector2(transform.position.x + UnityEngine.Random.Range(-2, 2), transform.position.y + UnityEngine.Random.Range(-2, 2))));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the behaviour loop and hides the minimap marker. Online, only the master sends the
    /// explosion RPC, so each client plays the explosion one time.
    /// </summary>
    [PunRPC]
    public void Dead()
    {

        this.isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
        }

        miniMap.SetActive(false);

        if (PhotonNetwork.offlineMode)
        {
            StartCoroutine(ExplosionEffect());
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                photonView.RPC("ExplosionEffect", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    IEnumerator ExplosionEffect()
    {
        // Around 100 blasts spaced 0.08 to 0.10 s apart, taking roughly 8 to 10 s. Each blast
        // spawns a pooled explosion moved to a random offset (x from -3.5 to 3.5, y from -1 to 4),
        // a light only when the setting equals 1, particles at the centre, a camera shake, and a
        // hole at a second random offset.
        FlashingObject.Instance.MakeObjectFlashSprite(sprite, 400, 0.025f, 1);

        for (int i = 0; i < 100; i++)
        {
            AudioManager.Instance.Explosion();


            Vector2 pos = new Vector2(transform.position.x + UnityEngine.Random.Range(-3.5f, 3.5f), transform.position.y + UnityEngine.Random.Range(-1f, 4f));



            // Instantiate explosion

            GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
            explosion.transform.position = pos;


            // Instantiate explosion point light

            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
                explosionPointLight.transform.position = transform.position;
            }


            // Instantiate explosion particle system

            GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
            explosionParticleSystem.transform.position = transform.position;

            CameraFollow.Instance.ShakeCameraExplosion();




            InstantiateExplosionHole(new Vector2(transform.position.x + UnityEngine.Random.Range(-3.5f, 3.5f), transform.position.y + UnityEngine.Random.Range(-1f, 4f)));

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.08f, 0.10f));
        }

        // After the sequence the master removes the networked boss.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Waits 8 s, then drops ammo for type 0 and health for any other value.
    /// </summary>
    IEnumerator DropItem(int typeOfItem, Vector2 position)
    {
        yield return new WaitForSeconds(8f);

        if (typeOfItem == 0)
        {
            DropAmmo(position);
        }
        else
        {
            DropHealth(position);
        }
    }

    /// <summary>
    /// Spawns a networked weapon pickup at the boss's position and pushes it with force 200 along
    /// the current angle to the target.
    /// </summary>
    void DropWeapon()
    {
        GameObject itemDrop = null;
        int randomWeapon = UnityEngine.Random.Range(0, 2);

        if (randomWeapon == 0)
        {
            itemDrop = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        else if (randomWeapon == 1)
        {
            itemDrop = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        else if (randomWeapon == 2)
        {
            itemDrop = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        else if (randomWeapon == 3)
        {
            itemDrop = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        PickupWeapon pickupWeapon = itemDrop.GetComponent<PickupWeapon>();
        if (pickupWeapon != null)
        {
            pickupWeapon.KnockBackReversi(itemDrop, angle, 200);
        }
    }

    /// <summary>
    /// Pickups are created through PhotonNetwork.Instantiate by resource name in group 0, so every
    /// client gets one.
    /// </summary>
    void DropAmmo(Vector2 position)
    {
        PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
    }

    void DropHealth(Vector2 position)
    {
        PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
    }

    public void KnockBack(float angle, int force)
    {
        // Rotates the left-pointing vector about z: angle 0 pushes toward -x, and angle 90 pushes
        // toward -y.
        Vector3 bounceDir = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(bounceDir * force);
    }

    public void KnockBackReversi(float angle, int force)
    {
        // Rotates the right-pointing vector about z: angle 0 pushes toward +x, and angle 90 pushes
        // toward +y.
        Vector3 bounceDir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(bounceDir * force);
    }


    /// <summary>
    /// The boss turns by a 180-degree y rotation, not by flipping the sprite. For example, angle
    /// 120 (target up and to the left) faces left; -90 also keeps the last facing.
    /// </summary>
    public void FaceRight()
    {
        if (player != null)
        {
            // At exactly 90 or 180 degrees no branch matches and the last facing is kept.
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

    [PunRPC]
    public void InstantiateBlood()
    {
        // Spawned locally only; as an RPC, each receiving client makes its own copy.
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }

    [PunRPC]
    public void InstantiateExplosionHole(Vector2 position)
    {
        // ExplosionEffect calls this directly, so each client running that sequence places its own
        // holes.
        Instantiate(Resources.Load("MSExplosionHole"), position, Quaternion.identity);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    /// <summary>
    /// The read order must match the write order: player number as a byte, then position as a
    /// Vector3.
    /// </summary>
    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(this.playerNumber);
            stream.SendNext(this.playerPosition);
        }
        else
        {
            this.playerNumber = (byte)stream.ReceiveNext();
            this.playerPosition = (Vector3)stream.ReceiveNext();
        }
    }
}
