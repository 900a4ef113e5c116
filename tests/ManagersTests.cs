/*
 * Drives the game's manager singletons and game-flow components the way a running scene would.
 * Each test builds a fresh world through TestLevel, adds or spawns the parts it needs, and
 * advances time with Engine.Run or Engine.Frame. Key and mouse input goes in through Input.SetKey
 * and Input.mousePosition. Most tests then check manager state, spawned objects and, often, that
 * Engine.Errors stayed empty. SpriteOf, AddTile, Hold and Press are shared helpers, and the tests
 * depend on components being added before any frame runs.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game's managers and game-flow types, driven as a scene drives them.
/// </summary>
public class ManagersTests
{
    /// <summary>
    /// Returns the sprite of a prefab's SpriteRenderer, so tests can use Assert.Same to check that
    /// a component shows exactly that asset.
    /// </summary>
    private static Sprite SpriteOf(string prefab)
    {
        return ((GameObject)Resources.Load(prefab)).GetComponent<SpriteRenderer>().sprite;
    }

    [Fact]
    public void AdventureRoundEndsWhenTheLastEnemyDiesAndTheNextLevelPickupAppearsWhereItDied()
    {
        TestLevel.Adventure();
        TestLevel.Add<GameModeAdventure>("GameModeAdventure");
        GameObject first = TestLevel.Spawn("MSEnemyMachineOfDeath", new Vector3(3, 2, 0));
        GameObject last = TestLevel.Spawn("MSEnemyMachineOfDeath", new Vector3(-4, 5, 0));
        // The live-enemy count is read only after a second of running, and by then both spawned
        // enemies are counted.
        Engine.Run(1f);
        Assert.Equal(2, GameManager.Instance.enemiesLive);

        first.GetComponent<EnemyHealth>().Damage(8);
        Engine.Run(2f);
        Assert.Equal(1, GameManager.Instance.enemiesLive);
        // With one enemy still alive the round must not end, so no next-level pickup may exist
        // yet.
        Assert.Null(GameObject.Find("HSPickupNextLevel(Clone)"));

        last.GetComponent<EnemyHealth>().Damage(8);
        Engine.Run(1.5f);

        Assert.Equal(0, GameManager.Instance.enemiesLive);
        GameObject pickup = GameObject.Find("HSPickupNextLevel(Clone)");
        Assert.NotNull(pickup);
        // The pickup must appear at the position of the enemy that died last, not the first one.
        Assert.Equal(last.transform.position, pickup.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MachineOfDeathPlaysItsOwnDeathSound()
    {
        TestLevel.Adventure();
        EnemyMachineOfDeath enemy = TestLevel.Spawn("MSEnemyMachineOfDeath", Vector3.zero).GetComponent<EnemyMachineOfDeath>();
        Engine.Frame();

        enemy.Dead();

        AudioSource sound = AudioManager.Instance.soundSource;
        Assert.Equal("enemyMachineOfDeathDead", sound.oneShotsPlayed[sound.oneShotsPlayed.Count - 1].name);
    }

    [Fact]
    public void OnlyTheGameModeOfTheRoomRuns()
    {
        TestLevel.NewWorld();
        PhotonNetwork.offlineMode = true;
        // Survival is the room's first queue entry, and that is the mode the test expects
        // GameModeManager to make current.
        ServerOptions.CreateRoom("Room", "LevelSurvival1_1:Survival;MSSceneLevelAdventure1_1:Adventure");
        TestLevel.Add<GameManager>("GameManager");
        GameModeAdventure adventure = TestLevel.Add<GameModeAdventure>("GameModeAdventure");
        GameModeSurvival survival = TestLevel.Add<GameModeSurvival>("GameModeSurvival");

        Engine.Run(2f);

        Assert.Same(survival, GameModeManager.CurrentGameMode);
        // No enemies: the adventure round would be over, but adventure is not the room's mode.
        Assert.True(adventure.IsRoundFinished());
        Assert.Null(GameObject.Find("HSPickupNextLevel(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimerCountsOnlyWhileNotPaused()
    {
        TestLevel.NewWorld();
        Timer timer = TestLevel.Add<Timer>("Timer");
        Engine.Run(1f);
        // The timer starts paused, so a full second of running adds nothing to the played time.
        Assert.Equal(0f, timer.GetPlayedTime());

        timer.UnPause();
        Engine.Run(61.5f);
        timer.Pause();
        Engine.Run(1f);

        // 61.5 s reads as 00 h, 01 min, 01 s, since the half second is not shown. The extra second
        // run after Pause adds nothing.
        Assert.Equal(61.5f, timer.GetPlayedTime(), 2);
        Assert.Equal("00", timer.GetStringHours());
        Assert.Equal("01", timer.GetStringMinutes());
        Assert.Equal("01", timer.GetStringSeconds());
    }

    [Fact]
    public void MapQueueOfTheRoomGivesTheNextMapAndWraps()
    {
        TestLevel.NewWorld();
        PhotonNetwork.offlineMode = true;
        // Three entries make a queue of length 3. C0 and C1 hold the first map's name and its mode
        // as an int.
        ServerOptions.CreateRoom("Room", "MSSceneLevelAdventure1_1:Adventure;LevelSurvival1_1:Survival;LevelModeUpWell1_1:UpWell");
        ExitGames.Client.Photon.Hashtable room = PhotonNetwork.room.customProperties;
        Assert.Equal("MSSceneLevelAdventure1_1", room["C0"]);
        Assert.Equal((int)GameMode.Adventure, room["C1"]);
        Assert.Equal(3, MapQueue.GetCurrentMapQueueLength());

        MapQueueEntry next = MapQueue.GetNextMap();
        Assert.Equal("LevelSurvival1_1", next.Name);
        Assert.Equal(GameMode.Survival, next.Mode);

        // MI set to 2, the last index of three entries, makes GetNextMap wrap back to index 0, the
        // adventure map.
        room["MI"] = 2;
        Assert.Equal("MSSceneLevelAdventure1_1", MapQueue.GetNextMap().Name);
    }

    [Fact]
    public void EnemyIsVisibleWhileItsRendererIsInTheMainCamerasView()
    {
        TestLevel.NewWorld();
        Camera camera = TestLevel.Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        // The camera sits 10 units back on z. The enemy at (8, 4) falls inside its view and the
        // one at (12, 0) falls outside.
        camera.transform.position = new Vector3(0, 0, -10);
        SpriteRenderer enemy = TestLevel.Add<SpriteRenderer>("Enemy");

        enemy.transform.position = new Vector3(8, 4, 0);
        Assert.True(enemy.IsVisibleFrom(Camera.main));

        enemy.transform.position = new Vector3(12, 0, 0);
        Assert.False(enemy.IsVisibleFrom(Camera.main));
    }

    [Fact]
    public void ExplodedMapBorderTileBecomesOpenGround()
    {
        TestLevel.NewWorld();
        Sprite exploded = SpriteOf("MSExplosionHole");
        Sprite explodedBorder = SpriteOf("MSExplosion");
        MapGeneratorCave cave = TestLevel.Add<MapGeneratorCave>("MapGeneratorCave");
        // The two tiles are stacked at (0,0) and (0,1), so each is the other's neighbour.
        MapBorder lower = AddTile(cave, 0, 0, exploded, explodedBorder);
        MapBorder upper = AddTile(cave, 0, 1, exploded, explodedBorder);

        // While the upper tile is still intact, the destroyed lower tile takes the border sprite
        // and loses its collider and destroyability.
        lower.DestroyMapBorder();

        Assert.False(lower.GetComponent<BoxCollider2D>().enabled);
        Assert.False(lower.canBeDestroyed);
        Assert.Same(explodedBorder, lower.GetComponent<SpriteRenderer>().sprite);
        // Destroying a tile must leave its neighbour's collider untouched.
        Assert.True(upper.GetComponent<BoxCollider2D>().enabled);

        // Once the upper tile is gone too, both tiles show the plain exploded sprite, so the lower
        // tile's sprite is changed again by its neighbour's destruction.
        upper.DestroyMapBorder();

        Assert.Same(exploded, upper.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(exploded, lower.GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// Builds a destroyable tile as a child of the generator, with indices equal to its position.
    /// It carries the SpriteRenderer and BoxCollider2D that the test reads after DestroyMapBorder.
    /// </summary>
    private static MapBorder AddTile(MapGenerator generator, int x, int y, Sprite exploded, Sprite explodedBorder)
    {
        GameObject tileGO = new GameObject("Tile" + x + "_" + y);
        tileGO.transform.parent = generator.transform;
        tileGO.transform.position = new Vector3(x, y, 0);
        tileGO.AddComponent<SpriteRenderer>();
        tileGO.AddComponent<BoxCollider2D>();
        MapBorder tile = tileGO.AddComponent<MapBorder>();
        tile.indexX = x;
        tile.indexY = y;
        tile.canBeDestroyed = true;
        tile.spriteGroundExploded = exploded;
        tile.spriteGroundExplodedBorder = explodedBorder;
        return tile;
    }

    [Fact]
    public void FlashedSpriteBlinksAndIsLeftVisible()
    {
        TestLevel.NewWorld();
        TestLevel.Add<FlashingObject>("FlashingObject");
        SpriteRenderer sprite = TestLevel.Add<SpriteRenderer>("Enemy");

        FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
        Engine.Frame();
        // One frame after the flash starts, the sprite is hidden.
        Assert.False(sprite.enabled);

        Engine.Run(1f);
        // After a second the blinking has ended with the sprite enabled.
        Assert.True(sprite.enabled);
    }

    [Fact]
    public void PlayTimeAddsUpAcrossRunsAndThreeHoursUnlockTheMods()
    {
        TestLevel.NewWorld();
        string saves = Application.persistentDataPath;
        PlayerStatistics statistics = TestLevel.Add<PlayerStatistics>("PlayerStatistics");
        statistics.IncreaseNumberDeaths();
        // Two hours are saved in the first run; another hour in the next run gives 3 × 3600 =
        // 10800 s, the total at which the mod is checked as enabled.
        statistics.IncreaseTotalTimePlayed(2 * 3600);

        // The next run of the game reads what the last one saved.
        Engine.Reset();
        // Restoring the path after the reset points the second run at the same save location, so
        // the stored death and time are read back.
        Application.persistentDataPath = saves;
        TestLevel.Add<Timer>("Timer");
        statistics = TestLevel.Add<PlayerStatistics>("PlayerStatistics");
        statistics.IncreaseTotalTimePlayed(3600);
        ModManager mods = TestLevel.Add<ModManager>("ModManager");
        Engine.Frame();

        Assert.Equal(1, statistics.GetNumberDeaths());
        Assert.Equal(3 * 3600f, statistics.GetTotalTimePlayed());
        Assert.Equal(1, mods.ModEnabled);
    }

    [Fact]
    public void ZoomIsSavedAndIgnoredOutsideItsRange()
    {
        TestLevel.NewWorld();
        SettingsManager settings = TestLevel.Add<SettingsManager>("SettingsManager");
        Assert.Equal(10f, settings.OrthographicSizeAdventurePC);

        // 10 − 0.5 = 9.5 lies in range and is kept; 0.5 lies outside and is ignored, so 9.5 stays
        // both in the property and in PlayerPrefs.
        settings.OrthographicSizeAdventurePC = settings.OrthographicSizeAdventurePC - 0.5f;
        settings.OrthographicSizeAdventurePC = 0.5f;

        Assert.Equal(9.5f, settings.OrthographicSizeAdventurePC);
        Assert.Equal(9.5f, PlayerPrefs.GetFloat("OrthographicSizeAdventurePC"));
    }

    [Fact]
    public void EscapeOpensThePauseMenuOnlyWhilePausingIsAllowedArrowsMoveTheFocusAndTimeStandsStillUntilItCloses()
    {
        PlayerController player = TestLevel.WithPlayer();
        PauseMenuManager menu = PauseMenuManager.Instance;
        MenuManagerButton resume = TestLevel.Add<MenuManagerButton>("Resume");
        MenuManagerButton quit = TestLevel.Add<MenuManagerButton>("Quit");
        resume.down = quit;
        quit.up = resume;
        // Resume starts with focus; its down link to Quit is what DownArrow follows.
        menu.focusedButton = resume;

        // Press takes two frames so the key is seen going down and then up; a key held across
        // frames could count twice.
        Press(KeyCode.Escape);
        Press(KeyCode.DownArrow);
        Assert.True(menu.isPaused);
        Assert.True(quit.hasFocus);
        Assert.False(resume.hasFocus);

        // While the menu is open, holding D walks nowhere and the timer stands still.
        Vector3 start = player.transform.position;
        float played = Timer.Instance.GetPlayedTime();
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(start, player.transform.position);
        Assert.Equal(played, Timer.Instance.GetPlayedTime());

        Press(KeyCode.Escape);
        Assert.False(menu.isPaused);
        // At speed 5 the player walks 2.5 units in 0.5 s.
        Hold(KeyCode.D, 0.5f);
        // The bound is loose, over 1 unit, rather than the exact 2.5, so frame timing cannot fail
        // the check.
        Assert.True(player.transform.position.x > start.x + 1);
        Assert.True(Timer.Instance.GetPlayedTime() >= played + 0.5f);

        // With pausing disallowed, Escape must leave the menu closed.
        menu.canPause = false;
        Press(KeyCode.Escape);
        Assert.False(menu.isPaused);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The key stays down for the whole span, so movement is applied across every frame of it.
    /// </summary>
    private static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
    }

    // Key down for one frame, then up for one.
    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }

    [Fact]
    public void CameraFollowsTheWalkingPlayerAndAnExplosionShakeMovesItUntilItComesBack()
    {
        PlayerController player = TestLevel.WithPlayer();
        // As in the level scenes, the camera is a child of CameraFollow; with the mouse at the middle
        // of the screen the crosshair is where the camera is, so the camera comes to the player.
        Transform follow = CameraFollow.Instance.transform;
        follow.position = new Vector3(0, 0, -10);
        Camera.main.transform.SetParent(follow);
        Camera.main.transform.localPosition = Vector3.zero;
        // The mouse is placed at the screen centre, which puts the crosshair where the camera is.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.W, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.W, false);
        Engine.Run(2f);
        // Snapped to the 1/32-unit pixel grid, it slows to a stop a few pixels short of him.
        Vector3 rest = follow.position;
        Assert.True(Vector2.Distance(player.transform.position, rest) < 0.5f, rest.ToString());

        // A fixed seed makes the shake offsets repeatable, so the change in position can be
        // checked.
        Random.InitState(1);
        CameraFollow.Instance.ShakeCameraExplosion();
        Engine.Frame();
        Assert.NotEqual(rest, follow.position);

        // The shake lasts 0.2 s; then the camera settles by the player again.
        Engine.Run(1f);
        Vector3 after = follow.position;
        // An extra frame with no change in position shows the camera has come to rest, not just
        // passed near the player.
        Engine.Frame();
        Assert.Equal(after, follow.position);
        Assert.True(Vector2.Distance(player.transform.position, after) < 0.5f, after.ToString());
        Assert.Empty(Engine.Errors);
    }
}
