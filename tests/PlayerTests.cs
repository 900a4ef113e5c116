using UnityEngine;
using Xunit;

/// <summary>
/// The player (PlayerControllerTopDown on PlayerController, PlayerWeapon, Bullet, PlayerActions),
/// driven through the input stand-in as the game joins them.
/// </summary>
public class PlayerTests
{
    [Fact]
    public void PlayersShotHitsAnEnemyAndLowersItsHealth()
    {
        PlayerController player = TestLevel.WithPlayer();
        GameObject enemy = TestLevel.Spawn("MSEnemyOctopus", new Vector3(3, 0, 0));
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();

        TestLevel.ShootAt(enemy.transform.position, 0.4f);

        Assert.Equal(3, enemyHealth.currentHP);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerDiesAtZeroHealthAndTheGameOverCanvasAppears()
    {
        PlayerController player = TestLevel.WithPlayer();

        player.DealDamage(4, KilledByManager.KilledBy.MSWorm);
        // Hits right after a hit are ignored.
        player.DealDamage(4, KilledByManager.KilledBy.MSWorm);
        Assert.Equal(6, player.Health);
        Assert.False(player.isDead);

        Engine.Run(player.hitTimeReset + 0.1f);
        player.DealDamage(6, KilledByManager.KilledBy.MSWorm);
        Engine.Frame();

        Assert.True(player.isDead);
        Assert.Equal("Dead", player.tag);
        Assert.NotNull(GameObject.Find("MSCanvasGameOverPC(Clone)"));
        Assert.Equal(KilledByManager.KilledBy.MSWorm, KilledByManager.Instance.killedBy);
        // The screen shows the worm's own sprite as what killed the player.
        Sprite worm = ((GameObject)Resources.Load("MSEnemyWorm")).GetComponent<SpriteRenderer>().sprite;
        Assert.Same(worm, GameObject.Find("ImageKilledBy").GetComponent<UnityEngine.UI.Image>().sprite);
        // The weapon is dropped as its pickup.
        Assert.NotNull(GameObject.Find("PickupWeaponRevolver(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LessDamageAloneSparesAboutAThirdOfTheHitsAndSemiImmortalAloneHalf()
    {
        PlayerController player = TestLevel.WithPlayer();
        Random.InitState(1);
        // Fifty hits of 1 from 100 health: the health left above 50 counts the hits spared, about
        // 30 % of them with lessDamage and 50 % with semiImmortal.
        foreach (var (lessDamage, spared) in new[] { (true, 15), (false, 25) })
        {
            PickupItemManager.Instance.lessDamage = lessDamage;
            PickupItemManager.Instance.semiImmortal = !lessDamage;
            player.health = player.maxHealth = 100;
            for (int hit = 0; hit < 50; hit++)
            {
                player.DealDamage(1, KilledByManager.KilledBy.MSWorm);
                Engine.Run(player.hitTimeReset);
            }
            Assert.InRange(player.health - 50, spared - 8, spared + 8);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstAidHealsNoFurtherThanMaxHealth()
    {
        PlayerController player = TestLevel.WithPlayer();
        player.health = player.maxHealth - 1;

        TestLevel.Touch("MSPickupFirstAid", player.gameObject);

        Assert.Equal(player.maxHealth, player.health);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChangeWeaponStepsBetweenTheHeldWeapons()
    {
        PlayerController player = TestLevel.WithPlayer();
        PlayerWeapon playerWeapon = player.playerWeapon;
        TestLevel.Touch("PickupWeaponMachineGun", player.gameObject);
        Assert.Equal(WeaponType.DEFAULT, playerWeapon.listWeapons[0].weaponType);
        Assert.Equal(WeaponType.MACHINEGUN, playerWeapon.listWeapons[1].weaponType);
        Assert.Equal(1, playerWeapon.currentWeaponIndex);

        Input.SetKey(KeyCode.Q, true);
        Engine.Frame();
        Engine.Frame();

        // Once per press, however long the key is held.
        Assert.Equal(0, playerWeapon.currentWeaponIndex);
        Assert.Equal(PlayerWeapon.WeaponType.MSPickupWeaponRevolver, playerWeapon.weaponType);
        Assert.Equal(40, playerWeapon.CurrentAmmo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FiringUsesOneRoundPerShotAtTheWeaponsRate()
    {
        PlayerController player = TestLevel.WithPlayer();

        // The revolver fires every 0.3 s: at 0, 0.3, 0.6 and 0.9 s.
        TestLevel.ShootAt(new Vector3(0, 3, 0), 1f);

        Assert.Equal(36, player.playerWeapon.CurrentAmmo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InfiniteAmmoModFiresWithoutUsingRounds()
    {
        PlayerController player = TestLevel.WithPlayer();
        ModManager.Instance.IsInfiniteAmmo = 1;

        TestLevel.ShootAt(new Vector3(0, 3, 0), 1f);

        Assert.Equal(40, player.playerWeapon.CurrentAmmo);
        Assert.Equal(4, Object.FindObjectsOfType<Bullet>().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MovementKeysWalkAtTheSpeedAndSpaceDashesFartherButNotAgainWithinASecond()
    {
        PlayerController player = TestLevel.WithPlayer();
        Input.SetKey(KeyCode.D, true);
        Engine.Run(1f);
        Assert.Equal(player.speed, player.transform.position.x, 3);

        // Up and left at once: the diagonal is held to the speed as well.
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.A, true);
        Engine.Run(1f);
        Assert.Equal(player.speed, Vector2.Distance(new Vector2(player.speed, 0), player.transform.position), 3);

        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.A, false);
        Input.SetKey(KeyCode.D, true);
        // The first press dashes for 0.3 s of the half second at 1.8 times the speed, 1.2 units
        // farther than a walk; a second press half a second later only walks.
        foreach (float farther in new[] { 1.2f, 0f })
        {
            float x = player.transform.position.x;
            Input.SetKey(KeyCode.Space, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Space, false);
            Engine.Run(0.48f);
            Assert.Equal(x + player.speed * 0.5f + farther, player.transform.position.x, 1);
        }

        // The move-faster pickup walks one unit a second faster.
        PickupItemManager.Instance.moveFaster = true;
        float start = player.transform.position.x;
        Engine.Run(1f);
        Assert.Equal(start + player.speed + 1f, player.transform.position.x, 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DrivenCarFacesTheWayItGoesAndStaysUprightGoingLeft()
    {
        PlayerController player = TestLevel.WithPlayer();
        PickupCar car = TestLevel.Add<PickupCar>("Car");
        car.transform.position = player.transform.position;
        car.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        car.carSpriteGO = new GameObject("CarSprite");
        car.carSpriteGO.transform.SetParent(car.transform);
        Engine.Frame();
        Assert.True(player.isDrivingCar);

        foreach (var (key, heading) in new[] { (KeyCode.W, Vector3.up), (KeyCode.A, -Vector3.right) })
        {
            Input.SetKey(key, true);
            Engine.Frame();
            Input.SetKey(key, false);
            Assert.Equal(0f, Vector3.Angle(heading, car.carSpriteGO.transform.rotation * Vector3.right), 1);
        }
        // The roof stays up.
        Assert.Equal(0f, Vector3.Angle(Vector3.up, car.carSpriteGO.transform.up), 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MousesWorldPointPlacesTheCrosshairAndSetsThePlayersAndTheWeaponsAimAngle()
    {
        PlayerController player = TestLevel.WithPlayer();
        // The camera zooms from 20 to the setting's 10 at the start; the mouse is read once it has.
        Engine.Run(3f);

        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-3, 3, 0));
        Engine.Frame();

        Assert.Equal(-3f, player.playerCrosshair.transform.position.x, 3);
        Assert.Equal(3f, player.playerCrosshair.transform.position.y, 3);
        // Up and to the left: 135 degrees, the player turned to the left and showing its back.
        Assert.Equal(135f, player.angleToShoot, 2);
        Assert.Equal(135f, player.playerWeapon.angleToShoot, 2);
        Assert.Equal(180f, player.transform.eulerAngles.y);
        Assert.False(player.facingFront);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CartridgePicksThePlayerPrefabAndItsRevolver()
    {
        var cartridges = new[] {
            (GameManager.GameModeCartridge.MS, "MSPlayerTopDown", PlayerWeapon.WeaponType.MSPickupWeaponRevolver),
            (GameManager.GameModeCartridge.GB, "GBPlayerTopDown", PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo) };
        foreach (var (cartridge, prefab, revolver) in cartridges)
        {
            TestLevel.Adventure();
            GameManager.Instance.gameModeCartridge = cartridge;
            TestLevel.Add<PlayerSpawner>("PlayerSpawner").CreateLocalPlayer(Team.Blue);
            Engine.Frame();

            PlayerController player = GameManager.Instance.currentPlayerGO.GetComponent<PlayerController>();
            Assert.Equal(prefab + "(Clone)", player.name);
            Assert.Equal(Team.Blue, player.m_Team);
            Assert.Same(GameManager.Instance.playerActions[0], player.playerActions);
            Assert.Equal(revolver, player.playerWeapon.weaponType);
            Assert.Equal(40, player.playerWeapon.CurrentAmmo);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void PlayerStandingOnAPlatformThatPlayersCanBreakBreaksIt()
    {
        PlayerController player = TestLevel.WithPlayer();
        GameObject tile = new GameObject("TilePlatform");
        tile.transform.position = player.transform.position;
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<BoxCollider2D>();
        tile.AddComponent<EnemyHealth>().currentHP = 2;
        tile.AddComponent<TilePlatform>().canBeDestroyedByPlayer = true;

        // One hit each 0.5 s, the first 0.5 s after the tile appears: two hits in 1.5 s.
        Engine.Run(1.5f);

        Assert.Null(GameObject.Find("TilePlatform"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtTheLevelsStartThePlayersSpriteShapeTakesTheSpriteOfTheLevelsLightEffectStyle()
    {
        PlayerController player = TestLevel.WithPlayer();
        LevelManager.Instance.lightEffectStyle = 5;

        // The level sets the shapes 0.5 s after it starts.
        Engine.Run(0.5f);

        Sprite shape = player.gameObject.GetComponentInChildren<GeneralSpriteShape>().GetComponent<SpriteRenderer>().sprite;
        Assert.Equal("spriteShapeElipseThreeColors", shape.name);
        Assert.Same(GameManager.Instance.spriteShapeElipseThreeColors, shape);
        Assert.Empty(Engine.Errors);
    }
}
