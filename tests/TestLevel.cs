using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What a level scene holds, built as the scene and the engine would for the tests.
/// </summary>
public static class TestLevel
{
    // A fresh world whose PlayerPrefs file lives in a folder of its own.
    public static void NewWorld()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Tests-" + System.Guid.NewGuid().ToString("N"));
    }

    // The room, the persistent managers, the level manager and the camera rig of an MS adventure level.
    public static void Adventure()
    {
        NewWorld();
        PhotonNetwork.offlineMode = true;
        ServerOptions.CreateRoom("Room", "MSSceneLevelAdventure1_1:Adventure");
        Spawn("AudioManager", Vector3.zero);
        Spawn("GameManager", Vector3.zero);
        Spawn("KilledByManager", Vector3.zero);
        Spawn("TrashMan", Vector3.zero);
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<SettingsManager>();
        managers.AddComponent<PickupItemManager>();
        managers.AddComponent<FlashingObject>();
        managers.AddComponent<Timer>();
        managers.AddComponent<PlayerStatistics>();
        managers.AddComponent<ModManager>();
        Add<PauseMenuManager>("PauseMenuManager");
        LevelManager levelManager = Add<LevelManager>("LevelManager");
        levelManager.currentLevelName = "MSSceneLevelAdventure1_1";
        levelManager.nextLevelName = "MSSceneLevelAdventure1_2";
        Camera camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        CameraFollow follow = Add<CameraFollow>("CameraFollow");
        follow.gameCamera = camera;
        follow.liquidCamera = Add<Camera>("LiquidCamera");
        Limits limits = Add<Limits>("Limits");
        limits.clampEnemyMinPosX = limits.clampEnemyMinPosY = -50;
        limits.clampEnemyMaxPosX = limits.clampEnemyMaxPosY = 50;
    }

    // The adventure level with the local MS player spawned as the game spawns it: the revolver with
    // 40 rounds, keyboard and mouse.
    public static PlayerController WithPlayer()
    {
        Adventure();
        Add<PlayerSpawner>("PlayerSpawner").CreateLocalPlayer(Team.Red);
        Engine.Frame();
        return GameManager.Instance.currentPlayerGO.GetComponent<PlayerController>();
    }

    // Drops the pickup on the player and lets the physics step find the touch; the pickup is gone.
    public static void Touch(string pickup, GameObject player)
    {
        Spawn(pickup, player.transform.position);
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find(pickup + "(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    // Holds the left button aimed at the target for that long.
    public static void ShootAt(Vector3 target, float seconds)
    {
        Input.SetMouseButton(0, true);
        for (float time = 0; time < seconds; time += 0.02f)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(target);
            Engine.Frame();
        }
        Input.SetMouseButton(0, false);
    }

    public static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    public static GameObject Spawn(string prefab, Vector3 position)
    {
        return (GameObject)Object.Instantiate(Resources.Load(prefab), position, Quaternion.identity);
    }
}
