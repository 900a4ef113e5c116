using UnityEngine;
using Xunit;

/// <summary>
/// EnemyMain under its subclasses and the movement scripts, and the guns of EnemyRobot, the ghost and
/// the cube, against the local player as the game spawns it.
/// </summary>
public class EnemyMainTests
{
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
        GameObject chicken = TestLevel.Spawn("HSEnemyChicken", new Vector3(4, 3, 0));
        chicken.AddComponent<EnemyMovementFollowPlayerSpotted>();
        EnemyMovement enemyMovement = chicken.GetComponent<EnemyMovement>();

        // The first look comes after 2 s, before the enemy starts walking (4 to 6 s).
        Engine.Run(2.1f);

        Assert.Equal(-4f, enemyMovement.inputX, 3);
        Assert.Equal(-3f, enemyMovement.inputY, 3);
        Assert.Equal(180f, chicken.transform.eulerAngles.y);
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
}
