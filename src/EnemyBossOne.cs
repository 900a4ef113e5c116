/*
 * Drives a networked boss enemy: on the master client a coroutine picks a random behaviour state
 * every few seconds (idle, chase, wander, dash, machine-gun burst, rocket volley), and Update
 * turns that state into rigidbody velocity, tracks the nearest player and keeps the boss inside
 * fixed bounds. The chosen target's number and position are serialized to other clients and pushed
 * every frame into the two machine guns and two rocket launchers, so every client aims at the same
 * player. Attacks run locally when offline or through RPCs to all clients when online. Damage
 * arrives through Hit, which feeds the parent EnemyHealth; reaching zero runs Dead, which stops
 * the behaviour coroutine, plays a long explosion sequence and finally removes the networked
 * object, with pickups dropped by the master.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossOne : Enemy
{
    /// <summary>
    /// Set once the delayed removal is scheduled, so the six-second Invoke in Update is queued a
    /// single time even though enemiesLive stays at zero on later frames.
    /// </summary>
    bool invokedDestroy;

    SpriteRenderer sprite;

    /// <summary>
    /// Direction factors from -1 to 1 chosen by the behaviour coroutine; Update scales them by
    /// velocity each frame. States that do not overwrite them (1, 4, 5) keep the previous values,
    /// so the boss keeps drifting while it fires.
    /// </summary>
    Vector2 movement;
    float inputX;
    float inputY;

    Rigidbody2D enemyRigidbody2D;
    EnemyHealth enemyHealth;

    /// <summary>
    /// Guards the death handling in Update so the trigger, tag and layer change run on the first
    /// frame HP is zero or less and not again.
    /// </summary>
    bool invokedDead;
    /// <summary>
    /// True for hitTime seconds after an accepted hit; while it is set, Hit ignores further damage.
    /// </summary>
    bool hited;

    int enemiesLive = 1;

    Animator animator;

    GameObject player;

    /// <summary>
    /// Written by the master from the tracked player and received by other clients through
    /// SerializeState; every client copies it into the machine guns each frame.
    /// </summary>
    public Vector3 playerPosition;
    /// <summary>
    /// The rocket launchers look their target up by this number themselves.
    /// </summary>
    public byte playerNumber;

    /// <summary>
    /// Behaviour index 0 to 5 picked by ChangeBehaviour; only state 1 changes how Update moves the
    /// boss.
    /// </summary>
    int currentState;

    public bool isVisible;

    public GameObject enemyCollider;

    bool isDashing;

    GhostingEffect ghostingEffect;

    public EnemyBossOneMachineGun enemyBossOneMachineGun01;
    public EnemyBossOneMachineGun enemyBossOneMachineGun02;

    public EnemyBossOneRocketLauncher enemyBossOneRocketLauncher01;
    public EnemyBossOneRocketLauncher enemyBossOneRocketLauncher02;

    /// <summary>
    /// Base speed per axis; x also serves as the chase speed, and dashing doubles both.
    /// </summary>
    public Vector2 velocity = new Vector2(2f, 2f);

    bool facingRight = true;

    /// <summary>
    /// Becomes true the first time the renderer is visible from the main camera and is not cleared
    /// in this class, which unlocks the two attack states.
    /// </summary>
    bool canAttack;

    Coroutine changeBehaviourRoutine;

    /// <summary>
    /// Counts down every frame in Update; Hit resets it to hitTimeReset, giving a 0.1 s window
    /// after each accepted hit in which further hits are ignored.
    /// </summary>
    float hitTime = .1f;
    float hitTimeReset = .1f;

    public GameObject miniMap;

    /// <summary>
    /// GetComponentInParent searches this object first and then its parents, so the health
    /// component may sit on a parent object.
    /// </summary>
    void Awake ()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
        sprite = GetComponent<SpriteRenderer> ();
        enemyHealth = GetComponentInParent<EnemyHealth>();
        ghostingEffect = GetComponent<GhostingEffect>();
    }

    /// <summary>
    /// Only the master client runs the behaviour coroutine and applies difficulty, and only while
    /// the boss still has health; other clients follow the master's synced target.
    /// </summary>
    void Start ()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (enemyHealth.currentHP > 0)
            {
                changeBehaviourRoutine = StartCoroutine (ChangeBehaviour ());
                SetDifficult ();
            }
        }
    }

    /// <summary>
    /// Target of the delayed Invoke in Update. Offline the object is destroyed locally; online it
    /// goes through PhotonNetwork.Destroy so it is removed on every client. The call inside
    /// resolves to Unity's Object.Destroy overload, not this parameterless method.
    /// </summary>
    void Destroy ()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy (gameObject);
        }
        else
        {
            PhotonNetwork.Destroy (gameObject);
        }
    }

    void Update ()
    {
        // Catches health reaching zero on any client, including ones where Hit was not called, and
        // applies the same death markers as Dead, without the minimap, explosion or drops.
        if (enemyHealth.currentHP <= 0 && invokedDead == false)
        {
            invokedDead = true;
            isDead = true;
            animator.SetTrigger ("Dead");
            gameObject.tag = "EnemyDead";
            enemyCollider.layer = 11;
            if (changeBehaviourRoutine != null)
            {
                StopCoroutine (changeBehaviourRoutine);
            }
        }

        // hitTime keeps falling below zero while nothing hits; only whether it is at or under zero
        // matters here.
        hitTime -= Time.deltaTime;
        if (hited == true && hitTime <= 0)
        {
            hited = false;
        }

        // Runs before the master-only check so that on every client the weapons aim at the synced
        // target.
        enemyBossOneMachineGun01.playerPosition = playerPosition;
        enemyBossOneMachineGun02.playerPosition = playerPosition;

        enemyBossOneRocketLauncher01.playerNumber = playerNumber;
        enemyBossOneRocketLauncher02.playerNumber = playerNumber;

        // Everything below (removal, targeting, visibility, clamping and movement) is decided by
        // the master only.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        // Schedules removal six seconds after the GameManager counts no living enemies.
        if (GameManager.Instance.enemiesLive == 0 && invokedDestroy == false)
        {
            invokedDestroy = true;
            Invoke ("Destroy", 6);
        }

        // With no target the nearest player is searched; once one is held it is kept and only its
        // position and number are refreshed, so a new nearest player is picked only when
        // ChoosePlayerTarget runs again (states 1, 4 and 5) or the held one is destroyed.
        if (player == null)
        {
            ChoosePlayerTarget();
        }
        else
        {
            playerPosition = player.transform.position;
            playerNumber = player.GetComponent<PlayerController>().playerNumber;
        }

        // Visibility gates attacks: once the boss has been on screen, canAttack stays true.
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

        // Keeps the boss inside the rectangle given by Limits; any step past an edge is pulled
        // back on the next frame.
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyBossMinPosX, Limits.Instance.clampEnemyBossMaxPosX),
                                         Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyBossMinPosY, Limits.Instance.clampEnemyBossMaxPosY));

        if (!isDead && player != null)
        {
            // vectorToTarget feeds the chase and angle feeds FaceRight; angle is in degrees from
            // -180 to 180 measured from the +x axis, so a player straight above gives 90.
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            // In state 1 ChasePlayer moves the transform directly, with no rigidbody velocity.
            if (currentState == 1)
            {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else
            {
                // Example: velocity (2, 2) with inputX 0.5 and inputY -1 gives (1, -2), or (2, -4)
                // while dashing.
                if (isDashing)
                {
                    movement = new Vector2(velocity.x * 2 * inputX, velocity.y * 2 * inputY);
                }
                else
                {
                    movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
                }
            }

            enemyRigidbody2D.velocity = movement;
        }

        // A dead boss is held still, overriding any velocity set above.
        if (isDead)
        {
            movement = Vector2.zero;
            enemyRigidbody2D.velocity = movement;
        }
    }

    /// <summary>
    /// Picks the Player-tagged object with the smallest 2D distance; only a strictly smaller
    /// distance replaces the current pick, so on a tie the earlier one in the array wins. With no
    /// players found the current target is left as it was. Example: distances 5, 3, 3 select the
    /// second player.
    /// </summary>
    public void ChoosePlayerTarget()
    {
        float nearestDistance = 0;
        float distance;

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
        // Moves straight toward the target at velocity.x units per second; the normalized vector
        // makes the speed independent of distance. In the adventure modes the boss only closes in
        // when the target is within 8 units, in the survival modes from any distance, and other
        // modes do not move it here.
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:

                if (GetDistance(gameObject, player) <= 8)
                {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }

                break;

            case GameManager.GameModeType.GBAdventure:

                if (GetDistance(gameObject, player) <= 8)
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
    /// Returns 0 when either object is missing, so callers see a missing object as being right next
    /// to the boss.
    /// </summary>
    private float GetDistance(GameObject first, GameObject second)
    {
        if (first == null || second == null)
        {
            return 0;
        }

        return (Vector2.Distance(first.transform.position, second.transform.position));
    }

    /// <summary>
    /// Plays the cut-scene audio and spawns the cut-scene canvas loaded from Resources at the
    /// origin.
    /// </summary>
    public void PlayCutScene()
    {
        AudioManager.Instance.CutScene();
        Instantiate(Resources.Load("CanvasCutSceneBoss01"), Vector2.zero, Quaternion.identity);
    }

    /// <summary>
    /// Master-only loop: after an opening pause of 4 to 5 seconds with zero input, it picks a
    /// state, runs it for its own random duration and repeats until stopped by Dead or by the death
    /// check in Update.
    /// </summary>
    IEnumerator ChangeBehaviour()
    {
        ChoosePlayerTarget();

        inputX = 0;
        inputY = 0;

        yield return new WaitForSeconds(Random.Range(4f, 5f));

        while (true)
        {
            // Random.Range with ints excludes the upper bound: 0 to 5 once visible, 0 to 3 before,
            // so attacks start only after the boss has been on screen.
            if (canAttack)
            {
                currentState = Random.Range(0, 6);
            }
            else
            {
                currentState = Random.Range(0, 4);
            }

            switch (currentState)
            {
                case 0:
                    inputX = 0;
                    inputY = 0;
                    yield return new WaitForSeconds(Random.Range(.2f, 1f));
                    break;

                // State 1 only retargets and waits; the chase itself happens in Update while
                // currentState is 1.
                case 1:
                    ChoosePlayerTarget();
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;

                case 2:
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;

                // Dash: a random direction at double speed with a ghost trail for 1.5 to 2
                // seconds; isDashing is cleared afterwards so later states move at normal speed.
                case 3:
                    ghostingEffect.GhostEffect(20, .1f);
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    isDashing = true;
                    yield return new WaitForSeconds(Random.Range(1.5f, 2));
                    isDashing = false;
                    break;

                // Machine-gun burst: each gun fires 5 to 9 shots. Online the counts are drawn here
                // on the master and sent as RPC arguments, so every client fires the same number.
                // The target is picked again between the two guns.
                case 4:
                    ChoosePlayerTarget();

                    // With a dead target no shots are fired, but the wait below still runs, so the
                    // state lasts just as long.
                    if (!playerIsDead())
                    {
                        if (PhotonNetwork.offlineMode)
                        {
                            StartCoroutine(AttackAngleMachineGunLeft(Random.Range(5, 10)));
                            ChoosePlayerTarget();
                            StartCoroutine(AttackAngleMachineGunRight(Random.Range(5, 10)));
                        }
                        else
                        {
                            photonView.RPC("AttackAngleMachineGunLeft", PhotonTargets.All, Random.Range(5, 10));
                            ChoosePlayerTarget();
                            photonView.RPC("AttackAngleMachineGunRight", PhotonTargets.All, Random.Range(5, 10));
                        }
                    }

                    yield return new WaitForSeconds(Random.Range(1.5f, 2));
                    break;

                // Rocket volley: unlike the machine guns, the 1 to 3 rocket count is drawn inside
                // each launcher coroutine, so online each client draws its own.
                case 5:
                    ChoosePlayerTarget();

                    if (!playerIsDead())
                    {
                        if (PhotonNetwork.offlineMode)
                        {
                            StartCoroutine(AttackRocketLauncherLeft());
                            ChoosePlayerTarget();
                            StartCoroutine(AttackRocketLauncherRight());
                        }
                        else
                        {
                            photonView.RPC("AttackRocketLauncherLeft", PhotonTargets.All);
                            ChoosePlayerTarget();
                            photonView.RPC("AttackRocketLauncherRight", PhotonTargets.All);
                        }
                    }

                    yield return new WaitForSeconds(Random.Range(1.5f, 2));
                    break;
            }
        }
    }

    /// <summary>
    /// With no target it reports false, so the attack states go ahead.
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

    /// <summary>
    /// Fires the first gun bulletCount times, 0.2 s apart, and fires no shot while isDead is set.
    /// Example: 7 shots take about 1.4 s.
    /// </summary>
    [PunRPC]
    IEnumerator AttackAngleMachineGunLeft(int bulletCount)
    {
        for (int i = 0; i < bulletCount; i++)
        {
            if (!isDead)
            {
                enemyBossOneMachineGun01.Attack();
                yield return new WaitForSeconds(.2f);
            }
        }
    }

    /// <summary>
    /// Same burst as the left one, for the second gun.
    /// </summary>
    [PunRPC]
    IEnumerator AttackAngleMachineGunRight(int bulletCount)
    {
        for (int i = 0; i < bulletCount; i++)
        {
            if (!isDead)
            {
                enemyBossOneMachineGun02.Attack();
                yield return new WaitForSeconds(.2f);
            }
        }
    }

    /// <summary>
    /// Fires the first launcher 1 to 3 times, one second apart.
    /// </summary>
    [PunRPC]
    IEnumerator AttackRocketLauncherLeft()
    {
        int bulletCount = Random.Range(1, 4);

        for (int i = 0; i < bulletCount; i++)
        {
            if (!isDead)
            {
                enemyBossOneRocketLauncher01.Attack();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Same volley as the left one, for the second launcher.
    /// </summary>
    [PunRPC]
    IEnumerator AttackRocketLauncherRight()
    {
        int bulletCount = Random.Range(1, 4);

        for (int i = 0; i < bulletCount; i++)
        {
            if (!isDead)
            {
                enemyBossOneRocketLauncher02.Attack();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Accepts damage only while alive and outside the post-hit window; each accepted hit flashes
    /// the sprite, plays a hit sound and damages EnemyHealth. When health drops to zero or less the
    /// boss dies and pickups are scheduled.
    /// </summary>
    public override void Hit(int damage)
    {
        if (isDead == false)
        {
            if (hited == false)
            {
                hited = true;
                hitTime = hitTimeReset;

                FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, .025f, 0);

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

                        for (int i = 0; i < Random.Range(2, 4); i++)
                        {
                            // Each drop lands at a random point within 2 units of the boss on each
                            // axis and appears after the delay in DropItem.
                            StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
                        }
                    }
                    else
                    {
                        // Dead is sent buffered via the server, so clients that join later also
                        // run it; drops are created only on the master because
                        // PhotonNetwork.Instantiate already spawns them for everyone.
                        photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
                        
                        if (PhotonNetwork.isMasterClient)
                        {
                            for (int i = 0; i < Random.Range(2, 4); i++)
                            {
                                StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the boss dead, retags it, moves its collider to layer 11, stops the behaviour
    /// coroutine and hides the minimap marker. The explosion runs locally offline; online only the
    /// master broadcasts it, so it plays once per client.
    /// </summary>
    [PunRPC]
    public void Dead()
    {
        isDead = true;
        animator.SetTrigger ("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (changeBehaviourRoutine != null)
        {
            StopCoroutine (changeBehaviourRoutine);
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

    /// <summary>
    /// Runs 35 rounds 0.08 to 0.1 s apart (about 2.8 to 3.5 s in all). Each round plays a sound,
    /// places an explosion sprite at a random offset (x within 3.5 units, y from 1 below to 4
    /// above), adds particles and optionally a light at the boss, shakes the camera and leaves a
    /// crater at a separately drawn offset. The master then removes the networked object.
    /// </summary>
    [PunRPC]
    IEnumerator ExplosionEffect()
    {
        FlashingObject.Instance.MakeObjectFlashSprite(sprite, 400, .025f, 1);

        for (int i = 0; i < 35; i++)
        {
            AudioManager.Instance.Explosion();

            Vector2 pos = new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f));

            // Pooled objects are spawned at the boss and then moved to their final position.
            GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
            explosion.transform.position = pos;

            // The point light is spawned only when the ExplosionLight setting equals 1.
            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
                explosionPointLight.transform.position = transform.position;
            }

            GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
            explosionParticleSystem.transform.position = transform.position;

            CameraFollow.Instance.ShakeCameraExplosion();

            InstantiateExplosionHole(new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f)));

            yield return new WaitForSeconds(Random.Range(.08f, .1f));
        }

        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Waits 2 seconds, then spawns ammo for type 0 and first aid for any other type; Hit passes
    /// Random.Range(0, 2), so each drop is one or the other with equal chance.
    /// </summary>
    IEnumerator DropItem(int typeOfItem, Vector2 position)
    {
        yield return new WaitForSeconds(2);

        if (typeOfItem == 0)
        {
            DropAmmo(position);
        }
        else
        {
            DropHealth(position);
        }
    }

    private void DropWeapon()
    {
        GameObject weapon = null;

        int weaponNumber = Random.Range(0, 2);

        if (weaponNumber == 0)
        {
            weapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (weaponNumber == 1)
        {
            weapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (weaponNumber == 2)
        {
            weapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (weaponNumber == 3)
        {
            weapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        PickupWeapon pickupWeapon = weapon.GetComponent<PickupWeapon>();

        if (pickupWeapon != null)
        {
            pickupWeapon.KnockBackReversi(weapon, angle, 200);
        }
    }

    /// <summary>
    /// Pickups are created through PhotonNetwork.Instantiate, so every client sees them.
    /// </summary>
    private void DropAmmo(Vector2 position)
    {
        PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
    }

    private void DropHealth(Vector2 position)
    {
        PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
    }

    /// <summary>
    /// The force direction is -x rotated by angle degrees about Z, so the boss is pushed away from
    /// that angle. Example: angle 0 pushes toward -x, angle 90 toward -y.
    /// </summary>
    public void KnockBack(float angle, int force)
    {
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
    }

    /// <summary>
    /// Pushes along the angle itself, e.g. angle 90 pushes toward +y.
    /// </summary>
    public void KnockBackReversi(float angle, int force)
    {
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
    }

    /// <summary>
    /// Exact 90 and 180 leave facingRight unchanged.
    /// </summary>
    public void FaceRight()
    {
        // Right for angles in (0, 90) and (-90, 0], left for (90, 180) and (-180, -90); facing
        // left is shown by a 180-degree turn about Y. Example: angle 135 faces left.
        if (player != null)
        {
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
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }

    /// <summary>
    /// A local Instantiate, so each client that runs ExplosionEffect spawns its own craters.
    /// </summary>
    [PunRPC]
    public void InstantiateExplosionHole(Vector2 position)
    {
        Instantiate(Resources.Load("MSExplosionHole"), position, Quaternion.identity);
    }

    /// <summary>
    /// Photon calls this on observed components; SerializeState must read values in the same order
    /// it writes them.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    /// <summary>
    /// The writer sends the target number, then its position; receivers read them in that order and
    /// cast them back to byte and Vector3.
    /// </summary>
    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext (playerNumber);
            stream.SendNext (playerPosition);
        }
        else
        {
            playerNumber = (byte)stream.ReceiveNext ();
            playerPosition = (Vector3)stream.ReceiveNext ();
        }        
    }
}
