using UnityEngine;
using Xunit;

/// <summary>
/// The enemies outside EnemyMain (the bosses) against the local player as the game spawns it.
/// </summary>
public class EnemyTests
{
    [Fact]
    public void BossOneFiresAtThePlayerAndItsDeathDropsTheNextLevelPickupWhereItLies()
    {
        PlayerController player = TestLevel.WithPlayer();
        Limits limits = Limits.Instance;
        limits.clampEnemyBossMinPosX = limits.clampEnemyBossMinPosY = -50;
        limits.clampEnemyBossMaxPosX = limits.clampEnemyBossMaxPosY = 50;
        Random.InitState(0);
        EnemyBossOne boss = TestLevel.Spawn("MSEnemyBossOne", new Vector3(0, 5, 0)).GetComponent<EnemyBossOne>();
        TestLevel.Add<GameModeAdventure>("GameModeAdventure");

        // It picks its first move after 4 to 5 s; guns or rockets come among six moves. The player
        // keeps 5 units from its roaming, out of its reach.
        for (float time = 0f; time < 20f && player.Health == player.maxHealth; time += 0.02f)
        {
            player.transform.position = boss.transform.position + new Vector3(-5, 0, 0);
            Engine.Frame();
        }
        Assert.True(player.Health < player.maxHealth);

        boss.Hit(100);
        GameObject pickup = null;
        Vector3 bossPosition = Vector3.zero;
        for (int frame = 0; frame < 100 && pickup == null; frame++)
        {
            Engine.Frame();
            pickup = GameObject.Find("HSPickupNextLevel(Clone)");
            bossPosition = boss.transform.position;
        }

        Assert.Equal(bossPosition, pickup.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChasingEnemiesMoveStraightAtThePlayerWithoutTheirWanderVelocity()
    {
        // With seed 7 each of them chases straight after wandering or dashing in the first 25 s.
        foreach (string prefab in new[] { "MSEnemyAlienGround", "MSEnemyMachineOfDeath", "MSEnemyVertebralSkull", "MSEnemyOctopus", "MSEnemyRobot", "MSEnemyBossOne", "MSEnemyBossAlien" })
        {
            PlayerController player = TestLevel.WithPlayer();
            GameManager.Instance.gameModeType = GameManager.GameModeType.MSAdventure;
            Limits.Instance.clampEnemyBossMinPosX = Limits.Instance.clampEnemyBossMinPosY = -50;
            Limits.Instance.clampEnemyBossMaxPosX = Limits.Instance.clampEnemyBossMaxPosY = 50;
            Random.InitState(7);
            GameObject enemy = TestLevel.Spawn(prefab, new Vector3(3, 0, 0));
            Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();

            int chaseSteps = 0;
            for (float time = 0f; time < 25f; time += 0.02f)
            {
                player.transform.position = enemy.transform.position + new Vector3(-3, 0, 0);
                Vector3 start = enemy.transform.position;
                Vector2 velocity = body.velocity;
                Engine.Frame();
                // What the body's own step (its velocity under the prefab's drag 5) does not explain
                // is a chase step, taken with no velocity left on the body.
                Vector2 chaseStep = (Vector2)(enemy.transform.position - start) - velocity * (0.02f / 1.1f);
                if (chaseStep.magnitude > 0.001f)
                {
                    chaseSteps++;
                    Assert.True(body.velocity == Vector2.zero, prefab + " at " + time);
                }
            }

            Assert.True(chaseSteps > 0, prefab);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void BossRocketTakenAgainFromThePoolExplodesOnItsFuse()
    {
        PlayerController player = TestLevel.WithPlayer();
        EnemyBossOneRocketLauncher launcher = TestLevel.Add<EnemyBossOneRocketLauncher>("RocketLauncher");
        launcher.playerNumber = player.playerNumber;
        launcher.transform.position = player.transform.position + new Vector3(5, 0, 0);
        Engine.Frame();

        // The first rocket hits the player and goes back to the pool.
        launcher.Attack();
        GameObject rocket = GameObject.Find("MSEnemyBoss01BulletRocket(Clone)");
        Engine.Run(1f);
        Assert.Null(GameObject.Find("MSEnemyBoss01BulletRocket(Clone)"));
        Assert.True(player.Health < player.maxHealth);

        // The same rocket fired again at a player far out of its reach ends in 5 s.
        player.transform.position += new Vector3(300, 0, 0);
        launcher.Attack();
        Assert.Same(rocket, GameObject.Find("MSEnemyBoss01BulletRocket(Clone)"));
        Engine.Run(5.1f);

        Assert.Null(GameObject.Find("MSEnemyBoss01BulletRocket(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnArrowFlyingThroughTheBossHitsItOnce()
    {
        PlayerController player = TestLevel.WithPlayer();
        TestLevel.Touch("PickupWeaponArrowBow", player.gameObject);
        EnemyHealth boss = TestLevel.Spawn("MSEnemyBossOne", player.transform.position + new Vector3(4, 0, 0)).GetComponent<EnemyHealth>();
        Engine.Frame();
        int health = boss.currentHP;

        // One arrow (damage 2, one every 0.5 s) passes through the boss's 2 by 2 body in about 0.2 s.
        TestLevel.ShootAt(boss.transform.position, 0.1f);
        Engine.Run(1f);

        Assert.Equal(health - 2, boss.currentHP);
        Assert.Empty(Engine.Errors);
    }
}
