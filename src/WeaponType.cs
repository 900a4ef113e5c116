/// <summary>
/// The weapon kinds the HUD draws a pad for, one per icon of PlayerWeaponManager. DISARMED is an
/// empty weapon slot. The player's weapons are told apart by PlayerWeapon.WeaponType; this is only
/// what the HUD shows.
/// </summary>
public enum WeaponType
{
    DISARMED,
    DEFAULT,
    MACHINEGUN,
    BAZOOKA,
    BOUNCINGBALL,
    MACHINEGUN2,
    SHOTGUN,
    ASSAULTRIFLE,
    GRANADELAUNCHER,
    DEFAULT2,
    ARROWBOW,
    AXE,
    DEVILFORK,
    MACE,
    HSRIFLE
}
