// The start: does the engine's part for one game mode (what a Unity scene and the engine would do) and
// nothing of the game's: sets Photon's offline mode and the room, creates the persistent managers, builds
// each level scene the game loads, spawns the local player the way the game does, sets input that walks
// and shoots, runs the frames, and prints the game's log and a short summary.
// Usage: dotnet run --project example -- [Adventure|Survival|PlatformLeap|UpWell]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    // Per mode: its maps (the map queue), the menu's choice of GameManager mode type, the mode's component,
    // the level content, and at most how many seconds a level runs.
    sealed class ModeSetup
    {
        public string[] Maps;
        public GameManager.GameModeType Type;
        public Action<GameObject> AddModeComponent;
        public (string prefab, float x, float y)[] Placed;
        public Action Content;
        public float SecondsPerLevel;
    }

    static readonly Dictionary<GameMode, ModeSetup> Modes = new Dictionary<GameMode, ModeSetup>
    {
        [GameMode.Adventure] = new ModeSetup { Maps = ServerOptions.AvailableMapsGameModeAdventureMS, Type = GameManager.GameModeType.MSAdventure,
            AddModeComponent = go => go.AddComponent<GameModeAdventure>(), Content = SpawnEnemyTrigger, SecondsPerLevel = 90,
            Placed = new[] { ("MSEnemyWorm", 7f, 3f), ("MSEnemyWorm", -6f, 5f), ("MSEnemyOctopus", 4f, -7f) } },
        [GameMode.Survival] = new ModeSetup { Maps = ServerOptions.AvailableMapsGameModeSurvival, Type = GameManager.GameModeType.SurvivalMS,
            AddModeComponent = go => go.AddComponent<GameModeSurvival>(), Content = () => { }, SecondsPerLevel = 30,
            Placed = new[] { ("PickupWeaponMachineGun", 0f, 0f) } },
        [GameMode.PlatformLeap] = new ModeSetup { Maps = ServerOptions.AvailableMapsGameModePlatformLeap, Type = GameManager.GameModeType.DownWellMS,
            AddModeComponent = go => go.AddComponent<GameModePlatformLeap>(), Content = PlatformContent, SecondsPerLevel = 60, Placed = new (string, float, float)[0] },
        [GameMode.UpWell] = new ModeSetup { Maps = ServerOptions.AvailableMapsGameModeUpWell, Type = GameManager.GameModeType.DownWellMS,
            AddModeComponent = go => go.AddComponent<GameModeUpWell>(), Content = PlatformContent, SecondsPerLevel = 60, Placed = new (string, float, float)[0] },
    };

    // Scene content beside the placed prefabs: the Survival spawn list, the platform pickups.
    static readonly string[] SurvivalEnemies = { "MSEnemyWorm", "MSEnemyOctopus", "MSEnemyRobot" };
    static readonly string[] PlatformPickupWeapons = { "PickupWeaponMachineGun", "PickupWeaponShotGun" };
    const int PiecesBeforeLeaving = 5;
    static readonly string[] Watched = { "HSPickupNextLevel", "MSCanvasLevelCompleted", "MSCanvasGameOverPC" };
    static readonly HashSet<GameObject> seen = new HashSet<GameObject>();

    static GameMode mode;
    static readonly List<string> scenesLoaded = new List<string>();
    static float sceneLoadedAt;
    static bool playerLeft;

    static int Main(string[] args)
    {
        Console.SetOut(new CollapsingWriter(Console.Out));
        mode = args.Length > 0 ? Enum.Parse<GameMode>(args[0], true) : GameMode.Adventure;
        ModeSetup setup = Modes[mode];

        PhotonNetwork.offlineMode = true;
        ServerOptions.CreateRoom("Example", string.Join(";", setup.Maps.Select(map => map + ":" + mode)));

        foreach (string prefab in new[] { "AudioManager", "GameManager", "KilledByManager", "TrashMan" })
            Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load(prefab)));
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<SettingsManager>(); managers.AddComponent<Timer>(); managers.AddComponent<PlayerStatistics>();
        managers.AddComponent<PickupItemManager>(); managers.AddComponent<PlayerWeaponManager>(); managers.AddComponent<FlashingObject>();
        managers.AddComponent<EnemyManager>(); managers.AddComponent<ModManager>();
        GameManager.Instance.gameModeType = setup.Type;

        SceneManager.sceneLoaded += (scene, loadMode) => BuildScene(scene.name);
        SceneManager.LoadScene((string)PhotonNetwork.room.customProperties["C0"]);

        float nextStatus = 0;
        int countsBefore = 0;
        while (Now - sceneLoadedAt < setup.SecondsPerLevel && !(scenesLoaded.Count > 1 && Now - sceneLoadedAt >= 3))
        {
            SetInput();
            Engine.Frame();
            ReportAppeared();
            int counts = GameManager.Instance.enemiesLive * 1000 + PiecesGenerated();
            if (Now >= nextStatus || counts != countsBefore)
            {
                Console.WriteLine("[example] " + Status());
                nextStatus = Now + 5;
            }
            countsBefore = counts;
        }

        Console.WriteLine();
        Console.WriteLine("== Summary (" + mode + ", " + Now.ToString("0.00") + " s)");
        Console.WriteLine("scenes loaded: " + string.Join(" -> ", scenesLoaded));
        Console.WriteLine(Status());
        Console.WriteLine("script errors: " + Engine.Errors.Count);
        foreach (var error in Engine.Errors.GroupBy(e => e.GetType().Name + ": " + e.Message))
            Console.WriteLine("  " + error.Count() + " x " + error.Key);
        Console.Out.Flush();
        return 0;
    }

    // What the scene of that name holds (Unity would load it from the scene file): the level's managers,
    // the mode component, camera, limits, pause menu, HUD and message text, and the mode's content.
    static void BuildScene(string sceneName)
    {
        scenesLoaded.Add(sceneName);
        sceneLoadedAt = Now;
        Console.WriteLine("[example] t=" + Now.ToString("0.00") + " scene loaded: " + sceneName);
        ModeSetup setup = Modes[mode];
        string next = setup.Maps[(Array.IndexOf(setup.Maps, sceneName) + 1) % setup.Maps.Length];

        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        levelManager.currentLevelName = sceneName;
        levelManager.nextLevelName = next;
        if (mode == GameMode.Survival)
            new GameObject("LevelManagerSurvival").AddComponent<LevelManagerSurvival>().enemies = SurvivalEnemies.Select(Prefab).ToArray();
        setup.AddModeComponent(new GameObject("GameMode"));

        GameObject follow = new GameObject("CameraFollow");
        follow.transform.position = new Vector3(0, 0, -10);
        CameraFollow cameraFollow = follow.AddComponent<CameraFollow>();
        cameraFollow.gameCamera = Child(follow, "GameCamera", "MainCamera").AddComponent<Camera>();
        cameraFollow.liquidCamera = Child(follow, "LiquidCamera", "Untagged").AddComponent<Camera>();

        Limits limits = new GameObject("Limits").AddComponent<Limits>();
        limits.clampEnemyMinPosX = limits.clampEnemyBossMinPosX = -32;
        limits.clampEnemyMaxPosX = limits.clampEnemyBossMaxPosX = 32;
        limits.clampEnemyMinPosY = limits.clampEnemyBossMinPosY = -60;
        limits.clampEnemyMaxPosY = limits.clampEnemyBossMaxPosY = 19;

        new GameObject("PauseMenuManager").AddComponent<PauseMenuManager>();
        Object.Instantiate(Resources.Load("MSGameModeAdventureHUD"));
        Object.Instantiate(Resources.Load("CanvasTextMessage"));
        foreach (var placed in setup.Placed)
            Object.Instantiate(Prefab(placed.prefab), new Vector3(placed.x, placed.y, 0), Quaternion.identity);
        setup.Content();

        // The local player is kept across levels; a level without one spawns it as the game does.
        if (Player() == null)
        {
            if (mode == GameMode.Survival) LevelManagerSurvival.Instance.OnJoinedRoom();
            else new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>().CreateLocalPlayer(Team.Red);
            playerLeft = false;
        }
    }

    static void SpawnEnemyTrigger()
    {
        // A trigger around the start that brings one more enemy when the player is in it.
        GameObject trigger = new GameObject("SpawnEnemy");
        trigger.transform.position = new Vector3(0, 1, 0);
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(4, 4);
        trigger.AddComponent<SpawnEnemy>().enemyGO = Prefab("MSEnemyWorm");
    }

    static void PlatformContent()
    {
        MapGeneratorPlatofm generator = new GameObject("MapGeneratorPlatofm").AddComponent<MapGeneratorPlatofm>();
        generator.pieces = new[] { Prefab("PlatformPiece") };
        generator.pickupWeapons = PlatformPickupWeapons.Select(Prefab).ToArray();
        generator.pickupAmmo = Prefab("MSPickupAmmo");
        Object.Instantiate(Prefab("PlatformPiece"), new Vector3(0, -3, 0), Quaternion.identity).transform.parent = generator.transform;
    }

    // The player's hands: walk toward the nearest enemy and shoot at it; with no enemy left, walk to the
    // next-level pickup (stepping back from it while the blasts around it go off), else to the next
    // platform piece not yet passed. In the platform modes the player leaves the room (Photon destroys its
    // object) after passing some pieces.
    static void SetInput()
    {
        GameObject player = Player();
        Camera camera = Camera.main;
        if (player != null && !playerLeft && PiecesGenerated() >= PiecesBeforeLeaving)
        {
            Console.WriteLine("[example] t=" + Now.ToString("0.00") + " the player leaves the room");
            PhotonNetwork.Destroy(player);
            playerLeft = true;
        }
        GameObject enemy = Nearest(player, GameObject.FindGameObjectsWithTag("EnemyLive").Concat(GameObject.FindGameObjectsWithTag("EnemyLiveBoss")));
        GameObject pickup = enemy == null ? NextLevelPickup(player) : null;
        GameObject target = enemy
            ?? pickup
            ?? Nearest(player, Object.FindObjectsOfType<Piece>().Where(p => p.GetComponent<BoxCollider2D>().enabled).Select(p => p.gameObject));
        Vector2 toTarget = target == null || playerLeft ? Vector2.zero : (Vector2)(target.transform.position - player.transform.position);
        if (pickup != null && Object.FindObjectsOfType<Explosion>().Length > 0) toTarget = -toTarget;
        bool walk = enemy == null || toTarget.magnitude > 4;
        Input.SetKey(KeyCode.D, walk && toTarget.x > 0.2f);
        Input.SetKey(KeyCode.A, walk && toTarget.x < -0.2f);
        Input.SetKey(KeyCode.W, walk && toTarget.y > 0.2f);
        Input.SetKey(KeyCode.S, walk && toTarget.y < -0.2f);
        Input.SetMouseButton(0, enemy != null);
        if (target != null && camera != null) Input.mousePosition = camera.WorldToScreenPoint(target.transform.position);
    }

    // Prints the views and pickups of Watched as they appear, with their texts.
    static void ReportAppeared()
    {
        foreach (string name in Watched)
        {
            GameObject view = GameObject.Find(name + "(Clone)");
            if (view == null || !seen.Add(view)) continue;
            string texts = string.Join(" ", view.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)));
            Console.WriteLine("[example] t=" + Now.ToString("0.00") + " " + name + " appears at " + (Vector2)view.transform.position + (texts == "" ? "" : ": " + texts));
        }
    }

    static string Status()
    {
        GameObject player = Player();
        PlayerController controller = player == null ? null : player.GetComponent<PlayerController>();
        string ammo = controller == null || controller.playerWeapon == null ? "-" : controller.playerWeapon.CurrentAmmo.ToString();
        return "t=" + Now.ToString("0.00") + " level " + scenesLoaded.LastOrDefault()
            + " | player " + (controller == null ? "none" : "health " + controller.health + "/" + controller.maxHealth + (controller.isDead ? " (dead)" : "") + ", ammo " + ammo)
            + " | enemies alive " + GameManager.Instance.enemiesLive
            + (MapGeneratorPlatofm.Instance != null ? " | pieces " + PiecesGenerated() : "");
    }

    // The frames' clock (0.02 s a frame, whatever the game does to the time scale).
    static float Now { get { return Time.realtimeSinceStartup; } }

    static GameObject Player()
    {
        PlayerController player = Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
        return player == null ? null : player.gameObject;
    }

    static GameObject NextLevelPickup(GameObject player)
    {
        return Nearest(player, Object.FindObjectsOfType<Pickup>().Where(p => p.pickupType == Pickup.PickupType.NextLevel).Select(p => p.gameObject));
    }

    static int PiecesGenerated()
    {
        return MapGeneratorPlatofm.Instance == null ? 0 : MapGeneratorPlatofm.Instance.transform.childCount;
    }

    static GameObject Nearest(GameObject from, IEnumerable<GameObject> candidates)
    {
        if (from == null) return null;
        return candidates.OrderBy(c => Vector2.Distance(c.transform.position, from.transform.position)).FirstOrDefault();
    }

    static GameObject Prefab(string name)
    {
        return (GameObject)Resources.Load(name);
    }

    static GameObject Child(GameObject parent, string name, string tag)
    {
        GameObject child = new GameObject(name);
        child.tag = tag;
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    // Prints the log; a line already printed since the last "[example]" line is counted instead, and the
    // counts follow before the next "[example]" line.
    sealed class CollapsingWriter : TextWriter
    {
        private readonly TextWriter inner;
        private readonly StringBuilder line = new StringBuilder();
        private readonly Dictionary<string, int> repeats = new Dictionary<string, int>();

        public CollapsingWriter(TextWriter inner) { this.inner = inner; }

        public override Encoding Encoding { get { return inner.Encoding; } }

        public override void Write(char value)
        {
            if (value != '\n') { line.Append(value); return; }
            string text = line.ToString();
            line.Clear();
            if (text.StartsWith("[example]") || text == "") Flush();
            else if (repeats.ContainsKey(text)) { repeats[text]++; return; }
            else repeats[text] = 0;
            inner.WriteLine(text);
        }

        public override void Flush()
        {
            foreach (var repeat in repeats.Where(r => r.Value > 0))
                inner.WriteLine("    (\"" + repeat.Key + "\" " + repeat.Value + " more times)");
            repeats.Clear();
            inner.Flush();
        }
    }
}
