/*
 * Drives a networked top-down player: every copy animates from synced velocity and facing, but
 * only the owning client reads input, moves, aims and fires. Update reads buttons, runs the hit
 * and dash timers, turns mouse or stick input into crosshair moves and a firing angle, and holds a
 * dash press for the next physics step. FixedUpdate then passes either live stick input or the
 * stored dash direction to Move, which also steers a picked-up car. Health, money, ammo and level
 * changes go through Send methods: offline they call their handler directly, online the owner
 * sends it as an RPC to all copies. Damage opens a hit window, may be spared by pickup rolls,
 * knocks the player back and can end in Dead. After death, a restart leaves the network and loads
 * the cartridge's main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

public class PlayerControllerTopDown : PlayerController
{
    /// <summary>
    /// Move sets this when a dash starts and Update clears it when dashTimeDuration runs out. While
    /// it is true, FixedUpdate replays inputX/inputY and Move skips the speed cap.
    /// </summary>
    private bool isDashing;
    private bool dashPressed;
    /// <summary>
    /// Stick input saved when a dash starts. A dash only starts with nonzero input, so the replayed
    /// direction is never zero.
    /// </summary>
    private float inputX;
    private float inputY;
    /// <summary>
    /// Set by PickupCar; Move reads these only while isDrivingCar is true.
    /// </summary>
    private GameObject carGO;
    private GameObject carSpriteGO;
    /// <summary>
    /// Both timers fall by Time.deltaTime each Update with no floor. The initial interval of 1
    /// blocks any dash in the first second. A new dash sets duration 0.3 and interval 1 together,
    /// so the next dash can begin 1 s after the last one began, which is 0.7 s after it ended.
    /// </summary>
    private float dashTimeDuration = 0.2f;
    private float dashTimeInterval = 1f;

    void Awake()
    {
        // The player outlives scene loads, so RestartGame destroys it explicitly before loading
        // the menu.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        playerRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // Sprite height in hundredths of a world unit, rounded; e.g. a height of 0.32 gives 32.
        spriteBoundSizeY = Mathf.RoundToInt(sprite.bounds.size.y * 100);

        // Remote copies skip all of this and only hold values written by SerializeState.
        if (photonView.isMine) 
        {
            // Adds the left stick as a default source for the four move directions.
            playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
            playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
            playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
            
            CreateCrosshair();

            if (GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollow>() != null)
            {
                GameObject.Find("CameraFollow").GetComponent<CameraFollow>().playerController = this;
            }

            // Called once here; each call scales health again.
            SetDifficult();
        }
    }

    void FixedUpdate()
    {
        // Runs on every copy, so remote players animate from the synced velocity and facingFront.
        if (animator != null)
        {
            animator.SetFloat("Velocity", velocity);
            animator.SetBool("FacingFront", facingFront);
        }

        //Run the following only if you are the owning client (not a dummy!)
        if (!photonView.isMine) return;

        // During a dash the stick is ignored and the direction saved at dash start is replayed.
        if (isDashing)
        {
            Move(inputX, inputY);
        }

        else
        {
            if (playerActions == null)
            {
                // With no action set the player is stopped, which also zeroes the animator's
                // velocity.
                Move(0, 0);
            }

            else
            {
                Move(playerActions.Move.X, playerActions.Move.Y);
            }
        }

        // Cleared after Move has had its chance, so a press that could not start a dash is dropped
        // rather than kept.
        dashPressed = false;
    }

    void Update()
    {
        //Run the following only if you are the owning client (not a dummy!)
        if (!photonView.isMine) return;

        if (GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollow>() != null)
        {
            // Reassigned every frame, so whichever CameraFollow object exists at the moment gets
            // this player.
            GameObject.Find("CameraFollow").GetComponent<CameraFollow>().playerController = this;
        }

        hitTime -= Time.deltaTime;
        dashTimeDuration -= Time.deltaTime;
        dashTimeInterval -= Time.deltaTime;

        // The hit window set in DealDamage closes once hitTime reaches zero; until then further
        // hits are ignored.
        if (hited)
        {
            if (hitTime <= 0)
            {
                hited = false;
            }
        }

        if (dashTimeDuration <= 0)
        {
            isDashing = false;
        }


        if (!isDead)
        {
            #region CROSSHAIR MOVEMENT AND ANGLE TO SHOOT

            // Aiming is frozen while paused or when no pause manager exists.
            if (PauseMenuManager.Instance != null && !PauseMenuManager.Instance.isPaused)
            {
                // No bound device means mouse aiming: the crosshair follows the cursor and the
                // angle is measured from the player's position.
                if (playerActions.Device == null)
                {
                    Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    playerCrosshair.MoveByMouse(mouseWorldPosition.x, mouseWorldPosition.y);
                    angleToShoot = Angle.GetAngle(transform.position, playerCrosshair.transform.position);
                    playerWeapon.angleToShoot = Angle.GetAngle(transform.position, playerCrosshair.transform.position);
                }

                else
                {
                    // With a controller, the crosshair orbits the weapon head and the angle is
                    // measured from there.
                    playerCrosshair.MoveByJoystickController(playerWeapon.weaponHead.transform.position.x, playerWeapon.weaponHead.transform.position.y, playerActions.TargetMove.X, playerActions.TargetMove.Y);
                    angleToShoot = Angle.GetAngle(playerWeapon.weaponHead.transform.position, playerCrosshair.transform.position);
                    playerWeapon.angleToShoot = Angle.GetAngle(playerWeapon.weaponHead.transform.position, playerCrosshair.transform.position);
                }
            }
            

            if (playerCrosshairGO != null)
            {
                // The crosshair's side sets facing. A 180-degree turn around y mirrors the whole
                // object to face left.
                if (playerCrosshair.transform.position.x > transform.position.x) 
                {
                    facingRight = true;

                    transform.eulerAngles = new Vector2(0, 0);
                }

                else
                {
                    facingRight = false;

                    transform.eulerAngles = new Vector2(0, 180);
                }

                // facingFront is true when the crosshair is level with or below the player.
                if (playerCrosshair.transform.position.y > transform.position.y)
                {
                    facingFront = false;
                }

                else
                {
                    facingFront = true;
                }
            }

            #endregion
        }

        if (playerActions != null && PauseMenuManager.Instance != null)
        {
            // Shooting fires every frame the button is held, while weapon change fires once per
            // press. Both are skipped when dead, as Dead destroys playerWeapon.
            if (!PauseMenuManager.Instance.isPaused && playerActions.Shoot.IsPressed && !isDead)
            {
                playerWeapon.Attack(angleToShoot);
            }

            if (!PauseMenuManager.Instance.isPaused && playerActions.ChangeWeapon.WasPressed && !isDead)
            {
                playerWeapon.ChangeWeapon();
            }

            // A dash press is kept for the next physics step, as a frame may have none.
            if (!PauseMenuManager.Instance.isPaused && playerActions.Dash.WasPressed)
            {
                dashPressed = true;
            }

            // Restart is checked whether or not the game is paused, and only while dead.
            if (isDead && (bool)playerActions.RestartGame)
            {
                Debug.Log("Debug Game");
                RestartGame();
            }

            if (!PauseMenuManager.Instance.isPaused && playerActions.ZoomIn.WasPressed)
            {
                // ZoomIn and ZoomOut step the stored orthographic size by 1, Zoom1 and Zoom4 by
                // 0.5. No bound is applied here.
                SettingsManager.Instance.OrthographicSizeAdventurePC = SettingsManager.Instance.OrthographicSizeAdventurePC + 1;
            }

            if (!PauseMenuManager.Instance.isPaused && playerActions.ZoomOut.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC = SettingsManager.Instance.OrthographicSizeAdventurePC - 1;
            }

            if (!PauseMenuManager.Instance.isPaused && playerActions.Zoom1.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC = SettingsManager.Instance.OrthographicSizeAdventurePC - 0.5f;
            }

            if (!PauseMenuManager.Instance.isPaused && playerActions.Zoom4.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC = SettingsManager.Instance.OrthographicSizeAdventurePC + 0.5f;
            }
        }
        
    }

    private void LateUpdate()
    {
        // Example: a sprite whose bottom edge is at screen y 300 gets order -300, one at y 200
        // gets -200. The lower sprite has the higher order and so is drawn in front.
        sortingOrderPlayer = (int)(Camera.main.WorldToScreenPoint(sprite.bounds.min).y * -1);     //-1 must be here because the character sprite must be above the other sprite fi they have the same sorting number
        sprite.sortingOrder = sortingOrderPlayer;
    }

    /// <summary>
    /// Atan2 yields -180 to 180 degrees, measured from the positive x axis. A zero vector stays
    /// zero through Normalize and gives 0.
    /// </summary>
    private float AngleFromVector(Vector2 v)
    {
        v.Normalize();
        float rad = Mathf.Atan2(v.y, v.x);
        float deg = rad * Mathf.Rad2Deg;

        return deg;
    }

    public void Move(float moveX, float moveY)
    {
        if (!isDead)
        {
            // This velocity is the sum of absolute inputs and feeds only the animator. E.g. input
            // (0.7, 0.7) gives 1.4, while the rigidbody speed is computed per axis below.
            velocity = Mathf.Abs(moveX) + Mathf.Abs(moveY);

            if (velocity > 0)
            {
                // A dash needs movement input, a held-over press, no running dash, and both timers
                // expired.
                if (dashTimeDuration <= 0 && dashPressed && !isDashing && dashTimeInterval <= 0)
                {
                    isDashing = true;
                    dashTimeDuration = 0.3f;
                    dashTimeInterval = 1f;
                    gameObject.GetComponent<GhostingEffect>().GhostEffect(9, 0.04f);
                    inputX = moveX;
                    inputY = moveY;
                }

                if (isDashing)
                {
                    if (PickupItemManager.Instance.moveFaster)
                    {
                        // Dash speed is 1.8 times normal. E.g. speed 5 with input (1, 0) gives 9,
                        // or 10.8 with the moveFaster pickup.
                        movement = new Vector2(((speed + 1f) * 1.8f) * inputX, ((speed + 1f) * 1.8f) * inputY);
                    }

                    else
                    {
                        movement = new Vector2((speed * 1.8f) * inputX, (speed * 1.8f) * inputY);
                    }
                } 

                else
                {
                    if (PickupItemManager.Instance.moveFaster)
                    {
                        movement = new Vector2((speed + 1f) * moveX, (speed + 1f) * moveY);
                    }

                    else
                    {
                        movement = new Vector2(speed * moveX, speed * moveY);
                    }
                }

                playerRigidbody2D.velocity = movement;
            }

            else
            {
                playerRigidbody2D.velocity = Vector2.zero;
            }
        }

        else
        {
            // A dead player is held still.
            playerRigidbody2D.velocity = Vector2.zero;
        }

        // Caps normal movement at speed, one unit more with the moveFaster pickup, e.g. a 0.7 by
        // 0.7 diagonal at speed 5 gives about 4.95, under the cap; dashes are exempt.
        float maxSpeed = PickupItemManager.Instance.moveFaster ? speed + 1f : speed;
        if (playerRigidbody2D.velocity.magnitude > maxSpeed && !isDashing)
        {
            playerRigidbody2D.velocity = playerRigidbody2D.velocity.normalized * maxSpeed;
        }

        if (isDrivingCar)
        {
            // The car object is pinned to the player each physics step, and its sprite turns to
            // face the raw stick direction.
            carGO.transform.position = transform.position;

            // Get the input vector and its corresponding direction
            Vector3 inputVector = new Vector3(playerActions.Move.X, playerActions.Move.Y);
            Debug.Log("Vector: " + inputVector);
            Vector3 vectorDirection = inputVector.normalized;
            Debug.Log("vectorDirection: " + vectorDirection);

            // Get the angle of the direction, counterclockwise from the right, from 0 to 360
            float angle = (AngleFromVector(vectorDirection) + 360f) % 360f;
            Debug.Log("angle: " + angle);

            // Rotate sprite as expected
            if (vectorDirection != Vector3.zero)
                carSpriteGO.transform.rotation = Quaternion.Euler(0, 0, angle);

            // Flip sprite along y axis on condition, keeping the angle, so a car heading left is
            // not drawn upside down
            if (angle > 90 && angle < 270)
            {
                // Angles strictly between 90 and 270 take this branch, e.g. 135 or 180; exactly 90
                // and 270 do not.
                carSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, -angle));
            }

            else
            {
                carSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }
    }

    public override void SendIncreaseMaxHealth(int healthAmount)
    {
        // Offline the handler runs locally. Online only the owner sends, and PhotonTargets.All
        // includes the sender, so every copy applies the change once.
        if (PhotonNetwork.offlineMode)
        {
            OnIncreaseMaxHealth(healthAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
            }
        }
    }

    [PunRPC]
    void OnIncreaseMaxHealth(int healthAmount)
    {
        // maxHealth grows without a cap, and current health is left as it is.
        maxHealth = maxHealth + healthAmount;
    }

    public override void SendPickupFirstAid(int healAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupFirstAid(healAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupFirstAid", PhotonTargets.All, healAmount);
            }
        }
    }

    [PunRPC]
    void OnPickupFirstAid(int healAmount)
    {
        // Health is capped at maxHealth. E.g. health 4, max 5, heal 3 gives 5, though the message
        // still shows "+3 HP".
        if (Health + healAmount > maxHealth)
        {
            Health = maxHealth;
        }

        else
        {
            Health = Health + healAmount;
        }

        AudioManager.Instance.PickupFirstAid();

        GameObject canvasMessage = (GameObject)Instantiate(Resources.Load("MSCanvasMessage"), transform.position, Quaternion.identity);
        canvasMessage.GetComponentInChildren<UnityEngine.UI.Text>().text = ("+" + healAmount + " HP");
    }

    public override void SendPickupAmmo(int ammoMultiplier)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupAmmo(ammoMultiplier);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupAmmo", PhotonTargets.All, ammoMultiplier);
            }
        }
    }

    [PunRPC]
    void OnPickupAmmo(int ammoMultiplier)
    {
        // How the ammo multiplier is applied is left to the weapon.
        playerWeapon.OnPickupAmmoIncreaseCurrentAmmo(ammoMultiplier);

        AudioManager.Instance.PickupAmmo();
    }

    public override void SendPickupMoney(int moneyAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupMoney(moneyAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupMoney", PhotonTargets.All, moneyAmount);
            }
        }
    }

    [PunRPC]
    void OnPickupMoney(int moneyAmount)
    {
        // Money is capped at maxMoney, e.g. 95 plus 10 with a cap of 100 gives 100.
        if (Money + moneyAmount > maxMoney)
        {
            Money = maxMoney;
        }

        else
        {
            Money = Money + moneyAmount;
        }

        AudioManager.Instance.PickupFirstAid();
    }

    public override void SendPickupNextLevel()
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupNextLevel();
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void OnPickupNextLevel()
    {
        // The map change runs on every copy that receives the RPC.
        GameModeAdventure.Instance.LoadNextMapPublicMethod();
    }

    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
    {
        //DAMAGE DEACITVATED AFTER PLAYER IS DEAD

        if (!isDead && !hited)
        {
            // The hit window opens even if the damage roll below spares the player, so a spared
            // hit still grants the invulnerability period.
            hited = true;
            hitTime = hitTimeReset;
            
            if (ModManager.Instance.IsImmortal == 0)
            {
                // Each pickup may spare the hit: lessDamage on a roll below 30, semiImmortal on a
                // roll below 50.
                if ((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }   
            }

            // Flash, sound and hit overlay play whether or not health actually dropped.
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
            AudioManager.Instance.PlayerHitted();

            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

            // A hit can leave health at zero or below; the killer is recorded before Dead so the
            // game-over screen can read it.
            if (health <= 0)
            {
                KilledByManager.Instance.killedBy = killedBy;
                Dead();
            }
        }
    }

    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
    {
        //DAMAGE DEACITVATED AFTER PLAYER IS DEAD

        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;

            if (ModManager.Instance.IsImmortal == 0)
            {
                if ((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }
            }

            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
            AudioManager.Instance.PlayerHitted();

            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

            // Pushes the player along the bullet's heading with force 800.
            KnockBackReverse(angleHitted, 800);

            if (health <= 0)
            {
                KilledByManager.Instance.killedBy = killedBy;
                Dead();
            }
        }
    }

    /// <summary>
    /// Gives the hit feedback only. It changes no health and opens no hit window.
    /// </summary>
    public void DealDamageFake()
    {
        //DAMAGE DEACITVATED AFTER PLAYER IS DEAD

        if (!isDead)
        {
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
            AudioManager.Instance.PlayerHitted();
        }
    }

    void Respawn()
    {
        // Places the player within 0.2 units of the world origin, on a random offset.
        transform.position = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f));
        transform.rotation = Quaternion.identity;
        this.isDead = false;
        gameObject.layer = 8;
        cameraFollowAttached = false;
        health = maxHealth;
    }

    public void Dead()
    {
        // Pausing is turned off first, so the game-over flow cannot be paused.
        PauseMenuManager.Instance.canPause = false;

        isDead = true;
        gameObject.layer = 11;
        gameObject.tag = "Dead";
        animator.SetTrigger("Dead");
        AudioManager.Instance.PlayerDead();
        // Invoke looks the method up by name, so the string must match MusicGameOver exactly.
        Invoke("MusicGameOver", 1f);
        // The weapon is released at the player's position and current aim before it is destroyed.
        playerWeapon.ReleaseWeapon(gameObject.transform.position, angleToShoot);
        Destroy(playerWeapon);

        // The timer is paused before its played time is added to the statistics.
        Timer.Instance.Pause();

        PlayerStatistics.Instance.IncreaseNumberDeaths();
        PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedTime());

        PickupItemManager.Instance.Reset();

        // Update's aiming block is already skipped once isDead is set, so it never reads the
        // destroyed crosshair.
        Destroy(playerCrosshairGO);

        ShowCanvasGameOver();
    }

    private void MusicGameOver()
    {
        AudioManager.Instance.GameOver();
    }

    private void ShowCanvasGameOver()
    {
        if (photonView.isMine)
        {
            // HS has its own game-over canvas; MS, GB and RD share the MS one. Any other cartridge
            // value shows nothing.
            switch (GameManager.Instance.gameModeCartridge)
            {
                case GameManager.GameModeCartridge.MS:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.HS:
                    Instantiate(Resources.Load("HSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.GB:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.RD:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
            }
        }

    }

    void RestartGame()
    {
        // Restores alive-state values, leaves Photon if connected, then removes the persistent
        // crosshair and player before loading a menu.
        Timer.Instance.Reset();

        PickupItemManager.Instance.Reset();

        isDead = false;
        gameObject.layer = 8;
        gameObject.tag = "Player";
        cameraFollowAttached = false;
        health = maxHealth;

        //Photon connection with master server and lobby must be deactivated
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LeaveLobby();
            PhotonNetwork.Disconnect();
        }

        Destroy(playerCrosshairGO);
        // Destroy takes effect at the end of the frame, so the scene switch below still runs.
        Destroy(gameObject);

        // Each listed cartridge flags menu music and loads its own main menu scene; any other
        // value loads nothing.
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("MSSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.GB:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("GBSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.HS:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("HSSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.RD:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("RDSceneMainMenu");
                break;
        }
    }

    void CreateCrosshair()
    {
        playerCrosshairGO = Instantiate(CrosshairPrefab);
        // Like the player, the crosshair outlives scene loads; Dead and RestartGame destroy it.
        DontDestroyOnLoad(playerCrosshairGO);
        playerCrosshairGO.name = "Crosshair";

        PlayerCrosshair crosshair = playerCrosshairGO.GetComponentInChildren<PlayerCrosshair>();
        // The link back is required before any move call, because the crosshair reads this
        // controller's isDead.
        crosshair.OnCrosshairCreated(this);

        this.playerCrosshair = crosshair;
    }


    [PunRPC]
    public void InstantiatePointLight()
    {
        // The spawned light outlives scene loads and tracks this object through FollowGO.
        GameObject pointLightFollow = (GameObject)Instantiate(Resources.Load("GeneralPointLightFollow"), transform.position, Quaternion.identity);
        DontDestroyOnLoad(pointLightFollow);
        pointLightFollow.GetComponent<FollowGO>().objectToFollow = gameObject;
    }


    public override void KnockBack(float angle, int force)
    {
        // Rotating the negative x axis by the angle pushes against that direction. E.g. angle 0
        // with force 800 gives a force of (-800, 0).
        var direction = Quaternion.AngleAxis(angle, Vector3.forward) * -(Vector3.right);
        GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    public override void KnockBackReverse(float angle, int force)
    {
        // Pushes along the angle. E.g. angle 90 with force 800 gives a force of (0, 800).
        var direction = Quaternion.AngleAxis(angle, Vector3.forward) * (Vector3.right);
        GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Bullet") && !isDead)
        {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();

            // In the Null and adventure modes, an enemy bullet damages the player with knockback
            // along its heading and is then returned.
            if (GameManager.Instance.gameModeType == GameManager.GameModeType.Null || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.HSAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.RDAdventure)
            {
                if (bullet.isEnemyShot == true)
                {
                    if (bullet.weaponType == PlayerWeapon.WeaponType.MSRocketLauncher)
                    {
                        // A rocket also spawns an explosion, optional light and smoke from the
                        // TrashMan pool, and shakes the camera.
                        AudioManager.Instance.Explosion();

                        GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
                        // Each pooled object is placed at the player again after spawning.
                        explosion.transform.position = transform.position;

                        if (SettingsManager.Instance.ExplosionLight == 1)
                        {
                            // The explosion light is spawned only when the setting equals 1.
                            GameObject lightExplosion = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
                            lightExplosion.transform.position = transform.position;
                        }

                        GameObject explosionSmoke = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
                        explosionSmoke.transform.position = transform.position;

                        CameraFollow.Instance.ShakeCameraExplosion();

                        DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                        bullet.Destroy();
                    }

                    else if (bullet.weaponType == PlayerWeapon.WeaponType.GBEnemyBoss01BulletWeapon)
                    {
                        DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                        bullet.Destroy();
                    }

                    else
                    {
                        DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                        bullet.Destroy();
                    }
                    
                }
            }

            // In Null and GBAdventure modes, a non-enemy grenade-launcher explosion also hurts the
            // player. Other non-enemy bullets pass through.
            if (GameManager.Instance.gameModeType == GameManager.GameModeType.Null || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure)
            {
                if (bullet.isEnemyShot == false)
                {
                    if (bullet.weaponType == PlayerWeapon.WeaponType.MSGranadeLauncherExplosion)
                    {
                        CameraFollow.Instance.ShakeCameraExplosion();

                        DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                        bullet.Destroy();
                    }
                }
            }
        }
    }

    public override void SetTeam(Team team)
    {
        this.m_Team = team;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        //We have to write the code that defines what should be send to
        //or recieved from the other players that also play this game
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        // Health, and the velocity and facing that the animator shows, are synced; the owner writes
        // them and the other copies overwrite theirs with the received values.
        if (stream.isWriting)
        {
            //We own this player: send others our data
            stream.SendNext(this.health);
            // Reads must match the writes in order and type, as int, float, then bool. Adding a
            // field means changing both sides.
            stream.SendNext(this.velocity);
            stream.SendNext(this.facingFront);
        }
        else
        {
            //Network player, receive data
            this.health = (int)stream.ReceiveNext();
            this.velocity = (float)stream.ReceiveNext();
            this.facingFront = (bool)stream.ReceiveNext();
        }
    }

    public void SetDifficult()
    {
        // Easy adds half and Hard halves, with integer halving. E.g. max 5 gives 7 on Easy and 2
        // on Hard. Normal and any other level leave health unchanged.
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0:     //Easy
                maxHealth = maxHealth + (maxHealth / 2);
                Health = Health + (Health / 2);
                break;
            case 1:     //Normal

                break;
            case 2:     //Hard
                maxHealth = maxHealth / 2;
                Health = Health / 2;
                break;
        }
    }

    public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
    {
        // Level is compared before and after the increment, and the level-up effects run only if
        // it actually changed.
        int lastLevel = Level;
        currentLevelPoint = currentLevelPoint + ammountLevelPoint;
        if (currentLevelPoint >= nextLevelPoint)
        {
            Level = Level + 1;
            if (lastLevel != Level)
            {
                // Leftover points are dropped. E.g. 8 points plus 5 toward a threshold of 10
                // levels up and resets to 0, losing the extra 3.
                currentLevelPoint = 0;
                // Going through the Send methods keeps the +1 max health and +1 heal in step on
                // all copies.
                SendIncreaseMaxHealth(1);
                SendPickupFirstAid(1);
                AudioManager.Instance.PickupItem();
                GameObject messageLevelUP = (GameObject)Instantiate(Resources.Load("MSLevelUp"), new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
                messageLevelUP.GetComponent<FollowGO>().objectToFollow = gameObject;
            }
        }
    }

    public override void PickupCar(Vector2 carPosition, GameObject carGO)
    {
        this.isDrivingCar = true;

        transform.position = carPosition;
        this.carGO = carGO;
        // The player and weapon sprites are hidden, so only the car sprite, turned in Move, is
        // seen.
        sprite.GetComponent<SpriteRenderer>().enabled = false;
        playerWeapon.weaponSprite.GetComponent<SpriteRenderer>().enabled = false;

        this.carSpriteGO = carGO.GetComponent<PickupCar>().carSpriteGO;
    }
}
