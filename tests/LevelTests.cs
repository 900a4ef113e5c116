using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's pieces (explosions and grenades, fog of war, obstacles, spawn triggers) with the
/// local player as the game spawns it.
/// </summary>
public class LevelTests
{
    [Fact]
    public void GrenadeExplodesOnAnEnemyAndTheBlastHurtsItAndThePlayerBesideIt()
    {
        PlayerController player = TestLevel.WithPlayer();
        TestLevel.Touch("PickupWeaponGranadeLauncher", player.gameObject);
        GameObject octopus = TestLevel.Spawn("MSEnemyOctopus", new Vector3(2, 0, 0));

        // One grenade (every 0.8 s); it meets the octopus about 1.5 from the player.
        TestLevel.ShootAt(octopus.transform.position, 0.5f);

        // The blast (3, radius 1.5) and the explosion (6, 0.2 s later) both hit its 4 health. The
        // player is hurt by the blast alone, in the mode the menu never set (Null); the
        // explosion's radius 1 does not reach him.
        Assert.Equal(4 - 3 - 6, octopus.GetComponent<EnemyHealth>().currentHP);
        Assert.True(octopus.GetComponent<EnemyOctopus>().isDead);
        Assert.Equal(player.maxHealth - 3, player.Health);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FogClearsAroundThePlayerAndDimsTheCellsItHasLeft()
    {
        PlayerController player = TestLevel.WithPlayer();
        // The fog covers x from 0 to 1050 and y from 0 to 450, all black at first.
        player.transform.position = new Vector3(20.5f, 10.5f, 0);
        FogOfWar fogOfWar = TestLevel.Spawn("FogOfWar", Vector3.zero).GetComponent<FogOfWar>();
        Engine.Frame();
        Texture2D fog = fogOfWar.FogTexture;
        Color black = new Color(0, 0, 0, 1);
        Color clear = new Color(0, 0, 0, 0);
        Color dimmed = new Color(0, 0, 0, 0.5f);

        // Within 8 cells of cell (20, 10), not at offset (6, 6).
        Assert.Equal(clear, fog.GetPixel(20, 10));
        Assert.Equal(clear, fog.GetPixel(28, 10));
        Assert.Equal(clear, fog.GetPixel(24, 16));
        Assert.Equal(black, fog.GetPixel(26, 16));
        Assert.Equal(black, fog.GetPixel(1000, 400));

        player.transform.position = new Vector3(60.5f, 10.5f, 0);
        Engine.Frame();

        Assert.Equal(dimmed, fog.GetPixel(20, 10));
        Assert.Equal(clear, fog.GetPixel(60, 10));
        Assert.Equal(black, fog.GetPixel(26, 16));

        // In the corner the cells past the edges are left out, not wrapped to the other side.
        player.transform.position = new Vector3(1.5f, 0.5f, 0);
        Engine.Frame();
        Assert.Equal(clear, fog.GetPixel(0, 0));
        Assert.Equal(black, fog.GetPixel(1049, 0));
        Assert.Empty(Engine.Errors);
    }

    // An obstacle as a scene holds it, with 2 health.
    private static Obstacle AddObstacle(Vector3 position, bool canBeDestroyed)
    {
        Obstacle obstacle = TestLevel.Add<Obstacle>("Obstacle");
        obstacle.transform.position = position;
        obstacle.gameObject.AddComponent<SpriteRenderer>();
        obstacle.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        obstacle.gameObject.AddComponent<EnemyHealth>().currentHP = 2;
        obstacle.canBeDestroyed = canBeDestroyed;
        return obstacle;
    }

    [Fact]
    public void ShotsBreakAnObstacleThatShotsCanBreakAndLeaveItsCraterAndNotOneTheyCannot()
    {
        TestLevel.WithPlayer();
        Obstacle breakable = AddObstacle(new Vector3(3, 0, 0), true);
        Obstacle unbreakable = AddObstacle(new Vector3(-3, 0, 0), false);

        // Revolver shots (damage 1, every 0.3 s): two for the breakable one's 2 health, then more
        // at the other, and time for the last to arrive.
        TestLevel.ShootAt(breakable.transform.position, 0.5f);
        TestLevel.ShootAt(unbreakable.transform.position, 1f);
        Engine.Run(0.3f);

        Assert.True(breakable == null);
        Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("MSExplosionHole(Clone)").transform.position);
        Assert.True(unbreakable != null);
        Assert.Equal(2, unbreakable.GetComponent<EnemyHealth>().currentHP);
        // Each shot stopped at the obstacle it met.
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        // Two explosions that reach one in the same step break it once: one crater more.
        Obstacle struck = AddObstacle(new Vector3(0, 6, 0), true);
        TestLevel.Spawn("MSExplosion", struck.transform.position);
        TestLevel.Spawn("MSExplosion", struck.transform.position);
        Engine.Run(0.3f);
        Assert.True(struck == null);
        Assert.Equal(2, Object.FindObjectsOfType<SpriteRenderer>().Count(renderer => renderer.name == "MSExplosionHole(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerEnteringASpawnTriggerBringsItsEnemyOnceAndTheTriggerIsGone()
    {
        PlayerController player = TestLevel.WithPlayer();
        SpawnEnemy trigger = TestLevel.Add<SpawnEnemy>("SpawnEnemy");
        trigger.transform.position = new Vector3(0, 4, 0);
        trigger.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.enemyGO = (GameObject)Resources.Load("MSEnemyWorm");

        // In, out and in again before the enemy comes (1.5 s).
        foreach (float y in new[] { 4f, 0f, 4f })
        {
            player.transform.position = new Vector3(0, y, 0);
            Engine.Run(0.1f);
        }
        Engine.Run(1.5f);

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyLive");
        Assert.Single(enemies);
        Assert.Equal(new Vector3(0, 4, 0), enemies[0].transform.position);
        Assert.True(trigger == null);
        Assert.Empty(Engine.Errors);
    }
}
