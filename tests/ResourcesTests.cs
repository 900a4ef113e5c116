/*
 * Checks that each prefab name the game loads by string resolves to a GameObject, and that
 * touching a pickup changes the player or the level. The pickup tests build an MS adventure level
 * with a spawned player through TestLevel. They then drop the pickup on the player with
 * TestLevel.Touch, which also asserts that the pickup is consumed and that no engine errors were
 * logged. Each test then reads the resulting state from the player's PlayerController or from the
 * scene that loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The prefabs and views the code loads by name (src/Resources), and the pickups the enemies drop.
/// </summary>
public class ResourcesTests
{
    [Fact]
    public void EveryNameTheCodeLoadsBuilds()
    {
        // This test only needs Resources.Load, so it resets the engine directly instead of
        // building a level.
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
            "KilledByManager",
        };
        foreach (string name in names)
        {
            // The `is GameObject` check fails both when the name is missing (Load returns null)
            // and when the asset is not a GameObject. Passing the name as the message identifies
            // the failing entry.
            Assert.True(Resources.Load(name) is GameObject, name);
        }
    }

    [Fact]
    public void AmmoAddsRoundsToTheCurrentWeapon()
    {
        GameObject player = TestLevel.WithPlayer().gameObject;

        TestLevel.Touch("MSPickupAmmo", player);

        // WithPlayer gives the player the revolver with 40 rounds, so 50 means the pickup added 10
        // rounds to the current weapon.
        Assert.Equal(50, player.GetComponent<PlayerController>().playerWeapon.CurrentAmmo);
    }

    [Fact]
    public void MoneyAddsMoney()
    {
        GameObject player = TestLevel.WithPlayer().gameObject;

        TestLevel.Touch("MSPickupMoney", player);

        // The expected total after exactly one money pickup is 10.
        Assert.Equal(10, player.GetComponent<PlayerController>().Money);
    }

    [Fact]
    public void NextLevelPickupLoadsTheNextLevel()
    {
        GameObject player = TestLevel.WithPlayer().gameObject;
        // Adventure's LevelManager has nextLevelName set to MSSceneLevelAdventure1_2, which the
        // assertion below expects.
        TestLevel.Add<GameModeAdventure>("GameModeAdventure");
        // A live enemy far off, so the round is not over.
        TestLevel.Spawn("MSEnemyWorm", new Vector3(40, 40, 0));
        string loaded = null;
        // Of the next scene, only its camera is built.
        SceneManager.sceneLoaded += (scene, mode) => { loaded = scene.name; TestLevel.Add<Camera>("Main Camera").tag = "MainCamera"; };

        TestLevel.Touch("HSPickupNextLevel", player);
        // The loop runs at most 100 frames and stops on the first frame after sceneLoaded fires,
        // so a load that never happens fails the assertion instead of hanging.
        for (int i = 0; i < 100 && loaded == null; i++)
        {
            Engine.Frame();
        }

        Assert.Equal("MSSceneLevelAdventure1_2", loaded);
        // This also confirms that loading the bare next scene raised no errors.
        Assert.Empty(Engine.Errors);
    }
}
