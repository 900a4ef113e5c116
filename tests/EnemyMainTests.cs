using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// EnemyMain under its subclasses and the movement scripts, and the guns of EnemyRobot, the ghost, the
/// cube and the spider fly, against the local player as the game spawns it.
/// </summary>
public class EnemyMainTests
{
    // Holds the left button aimed at the moving enemy until it dies, for that long at the most.
    private static void ShootUntilDead(Enemy enemy, float seconds)
    {
        Input.SetMouseButton(0, true);
        for (float time = 0f; time < seconds && !enemy.isDead; time += 0.02f)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(enemy.transform.position);
            Engine.Frame();
        }
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void PlayersShotKillsAChickenThatDropsOnTheOneInNineRollAndCreditsTheShooter()
    {
        // The drop roll depends on the random state, so seeds are tried until both outcomes are seen.
        bool dropped = false;
        bool notDropped = false;
        for (int seed = 0; seed < 100 && !(dropped && notDropped); seed++)
        {
            PlayerController player = TestLevel.WithPlayer();
            Random.InitState(seed);
            EnemyChicken chicken = TestLevel.Spawn("HSEnemyChicken", new Vector3(3, 0, 0)).GetComponent<EnemyChicken>();

            // Two revolver shots (damage 1, every 0.3 s) for its 2 health.
            Input.SetMouseButton(0, true);
            Input.mousePosition = Camera.main.WorldToScreenPoint(chicken.transform.position);
            Engine.Run(1f);

            Assert.True(chicken.isDead);
            Assert.Equal("EnemyDead", chicken.tag);
            Assert.Equal(chicken.levelPoint, player.currentLevelPoint);
            Assert.NotNull(GameObject.Find("MSBloodGreen(Clone)"));
            if (GameObject.Find("HSPickupFirstAid(Clone)") != null)
            {
                dropped = true;
            }
            else
            {
                notDropped = true;
            }
            Assert.Empty(Engine.Errors);
        }
        Assert.True(dropped && notDropped);
    }

    [Fact]
    public void TouchingThePlayerDealsTheEnemysDamage()
    {
        PlayerController player = TestLevel.WithPlayer();
        int health = player.Health;

        EnemyChicken chicken = TestLevel.Spawn("HSEnemyChicken", player.transform.position).GetComponent<EnemyChicken>();
        Engine.Run(0.2f);

        // Once: the player ignores further hits for its hitTimeReset.
        Assert.Equal(health - chicken.damage, player.Health);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FollowPlayerSpottedSteersTowardTheNearestPlayerInSight()
    {
        TestLevel.WithPlayer();
        // A second player farther off (its controller idle, as a copy driven from elsewhere).
        GameObject farPlayer = TestLevel.Spawn("MSPlayerTopDown", new Vector3(10, 3, 0));
        farPlayer.GetComponent<PlayerController>().enabled = false;
        // The pig chases: its prefab carries EnemyMovementFollowPlayerSpotted.
        GameObject pig = TestLevel.Spawn("HSEnemyPig", new Vector3(4, 3, 0));
        EnemyMovement enemyMovement = pig.GetComponent<EnemyMovement>();

        // The first look comes after 2 s, before the enemy starts walking (4 to 6 s).
        Engine.Run(2.1f);

        Assert.Equal(-4f, enemyMovement.inputX, 3);
        Assert.Equal(-3f, enemyMovement.inputY, 3);
        Assert.Equal(180f, pig.transform.eulerAngles.y);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ZigZagSteersTheEnemyBySetDirectionInput()
    {
        TestLevel.WithPlayer();
        GameObject chicken = TestLevel.Spawn("HSEnemyChicken", new Vector3(0, 4, 0));
        // Walking has begun (4 to 6 s); walk-and-stop picks its next direction at 9 s.
        Engine.Run(6.1f);
        Vector3 start = chicken.transform.position;

        chicken.GetComponent<EnemyMovementZigZag>().SetDirectionInput(0);
        Engine.Run(1f);

        Assert.True(chicken.transform.position.x < start.x - 1f);
        Assert.Equal(180f, chicken.transform.eulerAngles.y);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RobotFiresItsBurstThroughItsMachineGun()
    {
        PlayerController player = TestLevel.WithPlayer();
        GameObject robot = TestLevel.Spawn("MSEnemyRobot", new Vector3(4, 0, 0));

        // The first burst may come after 10 s, when the player is within 8 and in sight: the player
        // keeps 3 units from the robot's random walk.
        bool fired = false;
        for (float time = 0f; time < 11f && !fired; time += 0.02f)
        {
            player.transform.position = robot.transform.position + new Vector3(-3, 0, 0);
            Engine.Frame();
            fired = GameObject.Find("MSEnemyRobotBullet(Clone)") != null;
        }

        Assert.True(fired);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GhostAndCubeInSightFireAndTheirBulletsHurtThePlayerWhereEnemyShotsHurt()
    {
        // Enemy shots hurt in the mode the menu never set (Null) and in the GB adventure.
        foreach (var (enemy, mode) in new[] { ("MSEnemyGhostHuman", GameManager.GameModeType.Null), ("GBEnemyYellowCube", GameManager.GameModeType.GBAdventure) })
        {
            PlayerController player = TestLevel.WithPlayer();
            GameManager.Instance.gameModeType = mode;
            Random.InitState(0);
            TestLevel.Spawn(enemy, new Vector3(4, 0, 0));

            // It looks every 1 to 3 s and stands until it starts walking (4 to 6 s).
            for (float time = 0f; time < 4f && player.Health == player.maxHealth; time += 0.02f)
            {
                Engine.Frame();
            }

            // One bullet's damage.
            Assert.Equal(player.maxHealth - 1, player.Health);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void SpiderFlyFiresAtAPlayerInRangeAndNoMoreOnceKilled()
    {
        TestLevel.WithPlayer();
        Random.InitState(0);
        GameObject fly = TestLevel.Spawn("GBEnemySpiderFly", new Vector3(3, 0, 0));
        EnemyMain enemyMain = fly.GetComponent<EnemyMain>();

        // It looks for the player every 1 to 3 s.
        bool fired = false;
        for (float time = 0f; time < 3f && !fired; time += 0.02f)
        {
            Engine.Frame();
            fired = GameObject.Find("GBEnemySpiderFlyBullet(Clone)") != null;
        }
        Assert.True(fired);

        // Revolver shots (damage 1, every 0.3 s) for its 4 health.
        ShootUntilDead(enemyMain, 3f);
        Assert.True(enemyMain.isDead);

        // A volley begun before its death runs out and its bullets go (3 s); then none comes.
        Engine.Run(6f);
        for (float time = 0f; time < 6f; time += 0.02f)
        {
            Engine.Frame();
            Assert.Null(GameObject.Find("GBEnemySpiderFlyBullet(Clone)"));
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GhostAndSpiderFlyStaggeredFansSpreadToBothSidesOfTheAim()
    {
        // Seeds are tried until each staggered attack has opened: with one bullet 14 to 15 degrees off
        // the aim (the plain fan) or 2 to 5 off (the sparse fan; the special ghost's red fans).
        foreach (var (prefab, killedBy, attacks) in new[] { ("MSEnemyGhostHuman", KilledByManager.KilledBy.MSGhostHuman, 2), ("MSEnemyGhostHuman", KilledByManager.KilledBy.MSGhostHumanSpecial, 1), ("GBEnemySpiderFly", KilledByManager.KilledBy.GBSpiderFly, 2) })
        {
            HashSet<bool> opened = new HashSet<bool>();
            for (int seed = 0; seed < 50 && opened.Count < attacks; seed++)
            {
                TestLevel.WithPlayer();
                Random.InitState(seed);
                // Right of the player, so it aims straight left and a bullet's vertical speed tells its side.
                TestLevel.Spawn(prefab, new Vector3(3, 0, 0)).GetComponent<EnemyMain>().killedBy = killedBy;
                Bullet[] shots = new Bullet[0];
                for (float time = 0f; time < 3f && shots.Length == 0; time += 0.02f)
                {
                    Engine.Frame();
                    shots = Object.FindObjectsOfType<Bullet>();
                }
                if (shots.Length != 1)
                {
                    continue;
                }
                opened.Add(Mathf.Abs(shots[0].GetComponent<Rigidbody2D>().velocity.y) > 1f);

                // Its first fan is out in 0.7 s, before the next look (1 s at the least).
                bool above = false;
                bool below = false;
                for (float time = 0f; time < 0.7f; time += 0.02f)
                {
                    Engine.Frame();
                    foreach (Bullet shot in Object.FindObjectsOfType<Bullet>())
                    {
                        above |= shot.GetComponent<Rigidbody2D>().velocity.y > 0.1f;
                        below |= shot.GetComponent<Rigidbody2D>().velocity.y < -0.1f;
                    }
                }
                Assert.True(above && below, killedBy + ", seed " + seed);
                Assert.Empty(Engine.Errors);
            }
            Assert.Equal(attacks, opened.Count);
        }
    }

    [Fact]
    public void EnemyMainEnemiesOutsideLimitsAreBroughtInsideAndTheBossInsideItsOwn()
    {
        TestLevel.WithPlayer();
        Limits.Instance.clampEnemyMinPosX = Limits.Instance.clampEnemyMinPosY = -5;
        Limits.Instance.clampEnemyMaxPosX = Limits.Instance.clampEnemyMaxPosY = 5;
        Limits.Instance.clampEnemyBossMinPosX = Limits.Instance.clampEnemyBossMinPosY = -3;
        Limits.Instance.clampEnemyBossMaxPosX = Limits.Instance.clampEnemyBossMaxPosY = 3;
        GameObject chicken = TestLevel.Spawn("HSEnemyChicken", new Vector3(7, 2, 0));
        GameObject worm = TestLevel.Spawn("MSEnemyWorm", new Vector3(-2, -12.5f, 0));
        GameObject boss = TestLevel.Spawn("GBEnemyBossOne", new Vector3(7, 2, 0));

        Engine.Frame();

        Assert.Equal(new Vector3(5, 2, 0), chicken.transform.position);
        Assert.Equal(new Vector3(-2, -5, 0), worm.transform.position);
        Assert.Equal(new Vector3(3, 2, 0), boss.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KilledEnemiesComeToRestNearWhereTheyDied()
    {
        // The worm dies walking (2 units/s) and its EnemyMovement stops it at once; the octopus's
        // death knocks it back (force 500 for one step: 10 units/s), which drag brings to rest.
        foreach (string prefab in new[] { "MSEnemyWorm", "MSEnemyOctopus" })
        {
            TestLevel.WithPlayer();
            Random.InitState(0);
            Enemy enemy = TestLevel.Spawn(prefab, new Vector3(3, 0, 0)).GetComponent<Enemy>();
            // Walking has begun (4 to 6 s).
            Engine.Run(6f);

            ShootUntilDead(enemy, 5f);
            Assert.True(enemy.isDead, prefab);
            Vector3 died = enemy.transform.position;
            Engine.Frame();
            Assert.True(prefab != "MSEnemyWorm" || enemy.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
            Engine.Run(3f);

            Assert.True(Vector2.Distance(died, enemy.transform.position) < 2.5f, prefab);
            Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.magnitude < 0.01f, prefab);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ZigZagEnemyTurnsWhenItsEdgeTriggerMeetsAWallNotThePlayer()
    {
        PlayerController player = TestLevel.WithPlayer();
        Random.InitState(0);
        GameObject chicken = TestLevel.Spawn("HSEnemyChicken", new Vector3(0, 4, 0));
        // Walking has begun (4 to 6 s); walk-and-stop picks its next direction at 9 s.
        Engine.Run(6.1f);
        // In its way to the right: the player, then a wall on layer 3 (what blocks the enemies' sight)
        // whose face is 2 away.
        player.transform.position = chicken.transform.position + new Vector3(0.8f, 0, 0);
        GameObject wall = new GameObject("Wall");
        wall.layer = 3;
        wall.transform.position = chicken.transform.position + new Vector3(2.25f, 0, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 10);
        float face = wall.transform.position.x - 0.25f;

        chicken.GetComponent<EnemyMovementZigZag>().SetDirectionInput(1);
        float farthest = chicken.transform.position.x;
        for (float time = 0f; time < 2f; time += 0.02f)
        {
            Engine.Frame();
            farthest = Mathf.Max(farthest, chicken.transform.position.x);
        }

        // Its right edge trigger (position 0) sent it left when its body (half width 0.35) reached the
        // wall.
        Assert.True(farthest > face - 0.4f && farthest < face - 0.3f);
        Assert.Equal(-1f, chicken.GetComponent<EnemyMovement>().inputX);
        Assert.Equal(180f, chicken.transform.eulerAngles.y);
        Assert.True(chicken.transform.position.x < face - 1f);
        Assert.Empty(Engine.Errors);
    }
}
