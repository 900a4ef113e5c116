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
}
