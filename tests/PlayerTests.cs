using UnityEngine;
using Xunit;

/// <summary>
/// The player (PlayerControllerTopDown on PlayerController, PlayerWeapon, Bullet, PlayerActions),
/// driven through the input stand-in as the game joins them.
/// </summary>
public class PlayerTests
{
    // Holds the left button aimed at the target for that long.
    private static void ShootAt(Vector3 target, float seconds)
    {
        Input.SetMouseButton(0, true);
        for (float time = 0; time < seconds; time += 0.02f)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(target);
            Engine.Frame();
        }
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void PlayersShotHitsAnEnemyAndLowersItsHealth()
    {
        PlayerController player = TestLevel.WithPlayer();
        GameObject enemy = TestLevel.Spawn("MSEnemyOctopus", new Vector3(3, 0, 0));
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();

        ShootAt(enemy.transform.position, 0.4f);

        Assert.Equal(3, enemyHealth.currentHP);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerDiesAtZeroHealthAndTheGameOverCanvasAppears()
    {
        PlayerController player = TestLevel.WithPlayer();

        player.DealDamage(4, KilledByManager.KilledBy.MSWorm);
        // Hits right after a hit are ignored.
        player.DealDamage(4, KilledByManager.KilledBy.MSWorm);
        Assert.Equal(6, player.Health);
        Assert.False(player.isDead);

        Engine.Run(player.hitTimeReset + 0.1f);
        player.DealDamage(6, KilledByManager.KilledBy.MSWorm);
        Engine.Frame();

        Assert.True(player.isDead);
        Assert.Equal("Dead", player.tag);
        Assert.NotNull(GameObject.Find("MSCanvasGameOverPC(Clone)"));
        Assert.Equal(KilledByManager.KilledBy.MSWorm, KilledByManager.Instance.killedBy);
        // The screen shows the worm's own sprite as what killed the player.
        Sprite worm = ((GameObject)Resources.Load("MSEnemyWorm")).GetComponent<SpriteRenderer>().sprite;
        Assert.Same(worm, GameObject.Find("ImageKilledBy").GetComponent<UnityEngine.UI.Image>().sprite);
        // The weapon is dropped as its pickup.
        Assert.NotNull(GameObject.Find("PickupWeaponRevolver(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstAidHealsNoFurtherThanMaxHealth()
    {
        PlayerController player = TestLevel.WithPlayer();
        player.health = player.maxHealth - 1;

        TestLevel.Touch("MSPickupFirstAid", player.gameObject);

        Assert.Equal(player.maxHealth, player.health);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChangeWeaponStepsBetweenTheHeldWeapons()
    {
        PlayerController player = TestLevel.WithPlayer();
        PlayerWeapon playerWeapon = player.playerWeapon;
        TestLevel.Touch("PickupWeaponMachineGun", player.gameObject);
        Assert.Equal(WeaponType.DEFAULT, playerWeapon.listWeapons[0].weaponType);
        Assert.Equal(WeaponType.MACHINEGUN, playerWeapon.listWeapons[1].weaponType);
        Assert.Equal(1, playerWeapon.currentWeaponIndex);

        Input.SetKey(KeyCode.Q, true);
        Engine.Frame();
        Engine.Frame();

        // Once per press, however long the key is held.
        Assert.Equal(0, playerWeapon.currentWeaponIndex);
        Assert.Equal(PlayerWeapon.WeaponType.MSPickupWeaponRevolver, playerWeapon.weaponType);
        Assert.Equal(40, playerWeapon.CurrentAmmo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FiringUsesOneRoundPerShotAtTheWeaponsRate()
    {
        PlayerController player = TestLevel.WithPlayer();

        // The revolver fires every 0.3 s: at 0, 0.3, 0.6 and 0.9 s.
        ShootAt(new Vector3(0, 3, 0), 1f);

        Assert.Equal(36, player.playerWeapon.CurrentAmmo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InfiniteAmmoModFiresWithoutUsingRounds()
    {
        PlayerController player = TestLevel.WithPlayer();
        ModManager.Instance.IsInfiniteAmmo = 1;

        ShootAt(new Vector3(0, 3, 0), 1f);

        Assert.Equal(40, player.playerWeapon.CurrentAmmo);
        Assert.Equal(4, Object.FindObjectsOfType<Bullet>().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerStandingOnAPlatformThatPlayersCanBreakBreaksIt()
    {
        PlayerController player = TestLevel.WithPlayer();
        GameObject tile = new GameObject("TilePlatform");
        tile.transform.position = player.transform.position;
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<BoxCollider2D>();
        tile.AddComponent<EnemyHealth>().currentHP = 2;
        tile.AddComponent<TilePlatform>().canBeDestroyedByPlayer = true;

        // One hit each 0.5 s, the first 0.5 s after the tile appears: two hits in 1.5 s.
        Engine.Run(1.5f);

        Assert.Null(GameObject.Find("TilePlatform"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtTheLevelsStartThePlayersSpriteShapeTakesTheSpriteOfTheLevelsLightEffectStyle()
    {
        PlayerController player = TestLevel.WithPlayer();
        LevelManager.Instance.lightEffectStyle = 5;

        // The level sets the shapes 0.5 s after it starts.
        Engine.Run(0.5f);

        Sprite shape = player.gameObject.GetComponentInChildren<GeneralSpriteShape>().GetComponent<SpriteRenderer>().sprite;
        Assert.Equal("spriteShapeElipseThreeColors", shape.name);
        Assert.Same(GameManager.Instance.spriteShapeElipseThreeColors, shape);
        Assert.Empty(Engine.Errors);
    }
}
