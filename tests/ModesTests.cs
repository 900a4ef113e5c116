using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Survival and platform game modes and the adventure HUD, in a level built as the scene
/// builds it, with the room of that mode.
/// </summary>
public class ModesTests
{
    [Fact]
    public void SurvivalSpawnsFortyEnemiesOnceOnTheArenasEdgesAndTheRoundNeverFinishes()
    {
        TestLevel.Adventure();
        ServerOptions.CreateRoom("Room", "LevelSurvival1_1:Survival");
        TestLevel.Add<GameModeSurvival>("GameModeSurvival");
        TestLevel.Add<LevelManagerSurvival>("LevelManagerSurvival").enemies = new[] {
            (GameObject)Resources.Load("MSEnemyOctopus"), (GameObject)Resources.Load("MSEnemyMachineOfDeath") };
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        Random.InitState(1);

        Engine.Frame();

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyLive");
        Assert.Equal(40, enemies.Length);
        foreach (GameObject enemy in enemies)
        {
            // Top or bottom at y ±19 within x ±28, or right or left at x ±32 within y ±14.
            Vector3 at = enemy.transform.position;
            Assert.True((Mathf.Abs(at.y) == 19 && Mathf.Abs(at.x) <= 28) || (Mathf.Abs(at.x) == 32 && Mathf.Abs(at.y) <= 14), at.ToString());
            enemy.GetComponent<EnemyHealth>().Damage(100);
        }

        // With every enemy dead no more come and no next map loads.
        Engine.Run(3f);
        Assert.Equal(0, GameManager.Instance.enemiesLive);
        Assert.Null(loaded);
        Assert.Empty(Engine.Errors);
    }

    // UpWell's code is PlatformLeap's, so one of the two is tried.
    [Fact]
    public void PlatformPiecesComeOneForEachThePlayerEntersAndWithNoPlayerLeftTheNextMapLoadsSixSecondsLater()
    {
        PlayerController player = TestLevel.WithPlayer();
        ServerOptions.CreateRoom("Room", "LevelModePlatformLeap1_1:PlatformLeap");
        TestLevel.Add<GameModePlatformLeap>("GameModePlatformLeap");
        MapGeneratorPlatofm generator = TestLevel.Add<MapGeneratorPlatofm>("MapGeneratorPlatofm");
        generator.pieces = new[] { (GameObject)Resources.Load("PlatformPiece") };
        generator.pickupWeapons = new[] { (GameObject)Resources.Load("PickupWeaponMachineGun") };
        TestLevel.Spawn("PlatformPiece", new Vector3(0, -3, 0)).transform.parent = generator.transform;
        // The next map's scene has its camera, which the player's kept crosshair reads.
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => { loaded = scene.name; TestLevel.Add<Camera>("Main Camera").tag = "MainCamera"; };
        Random.InitState(1);

        // Down 12.5 units through the pieces at -3 and -10; each adds one 7 units lower.
        Input.SetKey(KeyCode.S, true);
        Engine.Run(2.5f);
        Assert.Equal(3, generator.transform.childCount);
        Assert.Equal(-17f, generator.transform.GetChild(2).position.y);
        Assert.Null(GameObject.Find("MSCanvasLevelCompleted(Clone)"));

        PhotonNetwork.Destroy(player.gameObject);
        Engine.Run(5.9f);
        Assert.Equal("LEVEL COMPLETED", GameObject.Find("MSCanvasLevelCompleted(Clone)").GetComponentInChildren<Text>().text);
        Assert.Null(loaded);

        Engine.Run(0.2f);
        Assert.Equal("MSSceneLevelAdventure1_2", loaded);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HudTextsFollowThePlayersHealthAmmoAndMoney()
    {
        PlayerController player = TestLevel.WithPlayer();
        TestLevel.Add<PlayerWeaponManager>("PlayerWeaponManager");
        TestLevel.Spawn("MSGameModeAdventureHUD", Vector3.zero);
        GameObject miniMap = new GameObject("RawImageMiniMap");
        // The HUD is first drawn 0.8 s after it starts.
        Engine.Run(1f);
        Assert.Equal("10/10", Text("HudHealthText0"));
        Assert.Equal("40", Text("0HudAmmoText0"));
        Assert.Equal("0", Text("HudMoneyText0"));

        player.DealDamage(3, KilledByManager.KilledBy.MSWorm);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        TestLevel.Touch("MSPickupMoney", player.gameObject);

        Assert.Equal("7/10", Text("HudHealthText0"));
        Assert.Equal("39", Text("0HudAmmoText0"));
        Assert.Equal("10", Text("HudMoneyText0"));
        // The slots of players not there stay blank.
        Assert.Equal("", Text("HudHealthText1"));

        // The minimap turned off in the settings and on again shows again.
        PlayerPrefs.SetInt("StatusMiniMap", 0);
        Engine.Frame();
        Assert.Null(GameObject.Find("RawImageMiniMap"));
        PlayerPrefs.SetInt("StatusMiniMap", 1);
        Engine.Frame();
        Assert.Equal(miniMap, GameObject.Find("RawImageMiniMap"));
        Assert.Empty(Engine.Errors);
    }

    private static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
