using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The prefabs and views the code loads by name (src/Resources), and the pickups the enemies drop.
/// </summary>
public class ResourcesTests
{
    // A level scene with the managers a player needs, and the local player spawned as the game
    // spawns it (MS cartridge: the revolver with 40 rounds).
    private static GameObject Level()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ResourcesTests-" + System.Guid.NewGuid().ToString("N"));
        PhotonNetwork.offlineMode = true;
        ServerOptions.CreateRoom("Room", "Level1:Adventure");
        Object.Instantiate(Resources.Load("AudioManager"));
        Object.Instantiate(Resources.Load("GameManager"));
        Object.Instantiate(Resources.Load("TrashMan"));
        new GameObject("SettingsManager").AddComponent<SettingsManager>();
        new GameObject("PickupItemManager").AddComponent<PickupItemManager>();
        new GameObject("FlashingObject").AddComponent<FlashingObject>();
        new GameObject("Timer").AddComponent<Timer>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>().CreateLocalPlayer(Team.Red);
        Engine.Frame();
        return GameManager.Instance.currentPlayerGO;
    }

    // Drops the pickup on the player and lets the physics step find the touch.
    private static void Touch(string pickup, GameObject player)
    {
        Object.Instantiate(Resources.Load(pickup), player.transform.position, Quaternion.identity);
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find(pickup + "(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryNameTheCodeLoadsBuilds()
    {
        Engine.Reset();
        string[] names =
        {
            // Resources.Load
            "CanvasCutSceneBoss01", "EffectSpawnTwo", "GeneralExplosionParticleSystem", "GeneralPointLightFollow",
            "MSEnemyGhostHumanPointLightFollow", "HSCanvasGameOverPC", "MSCanvasGameOverPC", "MSBloodGreen", "MSCanvasHit",
            "MSCanvasLevelCompleted", "MSCanvasMessage", "MSExplosionHole", "MSLevelUp", "MSEnemyVertebralSkullBullet", "MSEnemyRobotBullet",
            // PhotonNetwork.Instantiate / InstantiateSceneObject
            "MSPickupFirstAid", "HSPickupFirstAid", "GBPickupFirstAid", "MSPickupAmmo", "HSPickupAmmo", "GBPickupAmmo", "MSPickupMoney",
            "HSPickupNextLevel", "MSPlayerTopDown", "GBPlayerTopDown", "RDPlayerTopDown", "DGPlayerTopDown",
            "MSEnemyAlienGround", "MSEnemyBossAlien", "MSEnemyBossOne", "MSEnemyMachineOfDeath", "MSEnemyOctopus", "MSEnemyRobot",
            "MSEnemyVertebralSkull", "HSEnemyChicken", "HSEnemyDungeoneer", "GBEnemyFish", "MSEnemyGhostHuman", "HSEnemyPig",
            "MSEnemyWorm", "GBEnemyYellowCube", "GBEnemyBossOne",
            // the TrashMan pool
            "GBEnemyAngelBullet", "GBEnemyBoss01BulletWeapon", "GBEnemySpiderFlyBullet", "GEExplosionParticleSystem",
            "GEExplosionPointLight", "HSExplosion", "MSBulletGranadeLauncherExplosion", "MSEnemyBoss01BulletMachineGun",
            "MSEnemyBoss01BulletRocket", "MSEnemyGhostHumanBullet", "MSExplosion", "MSShootImpact",
            // each player weapon's bullet and pickup (PlayerWeapon)
            "MSBulletRevolver", "MSBulletMachineGun", "GBBulletBazooka", "MSBulletBouncingBall", "MSBulletMachineGunTwo",
            "MSBulletShotGun", "MSBulletAssaultRiffle", "MSBulletGranadeLauncher", "GBBulletRevolverTwo", "GBBulletArrowBow",
            "GBBulletAxe", "GBBulletDevilFork", "MSBulletMaceOne", "HSBulletRifle", "HSBulletRiffleReflect",
            "HSBulletRevolverReflect", "DGBulletSwordOne",
            "PickupWeaponRevolver", "PickupWeaponMachineGun", "PickupWeaponBazooka", "PickupWeaponBouncingBall",
            "PickupWeaponMachineGunTwo", "PickupWeaponShotGun", "PickupWeaponAssaultRiffle", "PickupWeaponGranadeLauncher",
            "PickupWeaponRevolverTwo", "PickupWeaponArrowBow", "PickupWeaponAxe", "PickupWeaponDevilFork",
            "PickupWeaponMaceOne", "PickupWeaponRifle", "PickupWeaponRiffleReflect", "PickupWeaponRevolverReflect",
            "PickupWeaponSwordOne",
            // views found by object name, and what a scene holds
            "MSGameModeAdventureHUD", "CanvasTextMessage", "PlayerCrosshair", "PlatformPiece", "TrashMan", "AudioManager", "GameManager",
        };
        foreach (string name in names)
        {
            Assert.True(Resources.Load(name) is GameObject, name);
        }
    }

    [Fact]
    public void FirstAidHealsThePlayer()
    {
        GameObject player = Level();
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.health = 5;

        Touch("MSPickupFirstAid", player);

        Assert.Equal(8, playerController.health);
    }

    [Fact]
    public void AmmoAddsRoundsToTheCurrentWeapon()
    {
        GameObject player = Level();

        Touch("MSPickupAmmo", player);

        Assert.Equal(50, player.GetComponent<PlayerController>().playerWeapon.CurrentAmmo);
    }

    [Fact]
    public void MoneyAddsMoney()
    {
        GameObject player = Level();

        Touch("MSPickupMoney", player);

        Assert.Equal(10, player.GetComponent<PlayerController>().Money);
    }

    [Fact]
    public void WeaponPickupGivesTheWeapon()
    {
        GameObject player = Level();

        Touch("PickupWeaponMachineGun", player);

        PlayerWeapon playerWeapon = player.GetComponent<PlayerController>().playerWeapon;
        Assert.Equal(PlayerWeapon.WeaponType.MSPickupWeaponMachineGun, playerWeapon.weaponType);
        Assert.Equal(40, playerWeapon.CurrentAmmo);
    }

    [Fact]
    public void NextLevelPickupWhereTheLastEnemyDiedLoadsTheNextLevel()
    {
        GameObject player = Level();
        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        levelManager.currentLevelName = "Level1";
        levelManager.nextLevelName = "Level2";
        CameraFollow cameraFollow = new GameObject("CameraFollow").AddComponent<CameraFollow>();
        cameraFollow.gameCamera = Camera.main;
        cameraFollow.liquidCamera = new GameObject("LiquidCamera").AddComponent<Camera>();
        new GameObject("GameModeAdventure").AddComponent<GameModeAdventure>();
        // Far enough that the blasts around its body miss the player.
        GameObject enemy = (GameObject)Object.Instantiate(Resources.Load("MSEnemyWorm"), new Vector3(20, 0, 0), Quaternion.identity);
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;

        Engine.Run(0.5f);
        enemy.GetComponent<Enemy>().HitEnemy(100);
        Engine.Run(3f);
        GameObject pickup = GameObject.Find("HSPickupNextLevel(Clone)");
        Assert.Equal(enemy.transform.position, pickup.transform.position);
        player.transform.position = pickup.transform.position;
        // The next scene is not built here, so the frames stop at the load.
        for (int i = 0; i < 25 && loaded == null; i++)
        {
            Engine.Frame();
        }

        Assert.Equal("Level2", loaded);
        Assert.Empty(Engine.Errors);
    }
}
