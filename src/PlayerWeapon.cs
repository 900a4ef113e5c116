using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons a player carries, on the player's weapon child object. There are two slots, as the
/// HUD draws two weapon pads; an empty slot is DISARMED. Attack fires the current weapon from
/// weaponHead at its rate of fire, ChangeWeapon steps to the other armed slot, and a weapon picked
/// up again only refills its ammo. Axe, mace and sword swings use no ammo.
/// </summary>
public class PlayerWeapon : MonoBehaviour
{
    /// <summary>
    /// What fired a bullet: the weapons a player can hold, named after their pickups, and the
    /// shots only enemies and grenades fire. Gun (0) is the kind of an empty slot, a player holding
    /// no pickup weapon.
    /// </summary>
    public enum WeaponType
    {
        Gun,
        Sword,
        MSPickupWeaponRevolver,
        MSPickupWeaponMachineGun,
        GBPickupWeaponBazooka,
        MSPickupWeaponBouncingBall,
        MSPickupWeaponMachineGunTwo,
        MSPickupWeaponShotGun,
        MSPickupWeaponAssaultRiffle,
        MSPickupWeaponGranadeLauncher,
        GBPickupWeaponRevolverTwo,
        GBPickupWeaponArrowBow,
        GBPickupWeaponAxe,
        GBPickupWeaponDevilFork,
        MSPickupWeaponMaceOne,
        HSPickupWeaponRifle,
        HSPickupWeaponRiffleReflect,
        HSPickupWeaponRevolverReflect,
        DGPickupWeaponSwordOne,
        MSRocketLauncher,
        MSGranadeLauncherExplosion,
        GBEnemyBoss01BulletWeapon
    }

    /// <summary>
    /// One weapon slot as the HUD shows it: its kind and the rounds left.
    /// </summary>
    [System.Serializable]
    public class Weapon
    {
        public global::WeaponType weaponType = global::WeaponType.DISARMED;
        public int ammoAmount;
    }

    // What each weapon a player can hold is: its HUD kind, the bullet prefab it fires and the
    // pickup prefab it drops as (both loaded by name from Resources), the damage of one shot, the
    // seconds between shots, and its shot and pickup sounds.
    private class WeaponData
    {
        public global::WeaponType kind;
        public string bulletName;
        public string pickupName;
        public int damage;
        public float fireRate;
        public System.Action<AudioManager> shotSound;
        public System.Action<AudioManager> pickupSound;

        public WeaponData(global::WeaponType kind, string bulletName, string pickupName, int damage, float fireRate, System.Action<AudioManager> shotSound, System.Action<AudioManager> pickupSound)
        {
            this.kind = kind;
            this.bulletName = bulletName;
            this.pickupName = pickupName;
            this.damage = damage;
            this.fireRate = fireRate;
            this.shotSound = shotSound;
            this.pickupSound = pickupSound;
        }
    }

    private static readonly Dictionary<WeaponType, WeaponData> weaponData = new Dictionary<WeaponType, WeaponData>
    {
        { WeaponType.MSPickupWeaponRevolver, new WeaponData(global::WeaponType.DEFAULT, "MSBulletRevolver", "PickupWeaponRevolver", 1, 0.3f, a => a.BulletRevolver(), a => a.PickupRevolver()) },
        { WeaponType.MSPickupWeaponMachineGun, new WeaponData(global::WeaponType.MACHINEGUN, "MSBulletMachineGun", "PickupWeaponMachineGun", 1, 0.1f, a => a.BulletMachineGun(), a => a.PickupMachineGun()) },
        { WeaponType.GBPickupWeaponBazooka, new WeaponData(global::WeaponType.BAZOOKA, "GBBulletBazooka", "PickupWeaponBazooka", 4, 1f, a => a.BulletBazooka(), a => a.PickupBazooka()) },
        { WeaponType.MSPickupWeaponBouncingBall, new WeaponData(global::WeaponType.BOUNCINGBALL, "MSBulletBouncingBall", "PickupWeaponBouncingBall", 1, 0.4f, a => a.BulletBouncingBall(), a => a.PickupBouncingBall()) },
        { WeaponType.MSPickupWeaponMachineGunTwo, new WeaponData(global::WeaponType.MACHINEGUN2, "MSBulletMachineGunTwo", "PickupWeaponMachineGunTwo", 1, 0.08f, a => a.BulletMachineGunTwo(), a => a.PickupMachineGun()) },
        { WeaponType.MSPickupWeaponShotGun, new WeaponData(global::WeaponType.SHOTGUN, "MSBulletShotGun", "PickupWeaponShotGun", 2, 0.6f, a => a.BulletRevolver(), a => a.PickupMachineGun()) },
        { WeaponType.MSPickupWeaponAssaultRiffle, new WeaponData(global::WeaponType.ASSAULTRIFLE, "MSBulletAssaultRiffle", "PickupWeaponAssaultRiffle", 1, 0.12f, a => a.BulletMachineGun(), a => a.PickupMachineGun()) },
        { WeaponType.MSPickupWeaponGranadeLauncher, new WeaponData(global::WeaponType.GRANADELAUNCHER, "MSBulletGranadeLauncher", "PickupWeaponGranadeLauncher", 1, 0.8f, a => a.BulletGranadeLauncher(), a => a.PickupBazooka()) },
        { WeaponType.GBPickupWeaponRevolverTwo, new WeaponData(global::WeaponType.DEFAULT2, "GBBulletRevolverTwo", "PickupWeaponRevolverTwo", 1, 0.3f, a => a.BulletRevolver(), a => a.PickupRevolver()) },
        { WeaponType.GBPickupWeaponArrowBow, new WeaponData(global::WeaponType.ARROWBOW, "GBBulletArrowBow", "PickupWeaponArrowBow", 2, 0.5f, a => a.BulletArrowBow(), a => a.PickupAxe()) },
        { WeaponType.GBPickupWeaponAxe, new WeaponData(global::WeaponType.AXE, "GBBulletAxe", "PickupWeaponAxe", 3, 0.4f, a => a.AxeSwosh(), a => a.PickupAxe()) },
        { WeaponType.GBPickupWeaponDevilFork, new WeaponData(global::WeaponType.DEVILFORK, "GBBulletDevilFork", "PickupWeaponDevilFork", 2, 0.35f, a => a.BulletArrowBow(), a => a.PickupAxe()) },
        { WeaponType.MSPickupWeaponMaceOne, new WeaponData(global::WeaponType.MACE, "MSBulletMaceOne", "PickupWeaponMaceOne", 3, 0.5f, a => a.AxeSwosh(), a => a.PickupAxe()) },
        { WeaponType.HSPickupWeaponRifle, new WeaponData(global::WeaponType.HSRIFLE, "HSBulletRifle", "PickupWeaponRifle", 2, 0.25f, a => a.BulletHSLaserOne(), a => a.PickupRevolver()) },
        { WeaponType.HSPickupWeaponRiffleReflect, new WeaponData(global::WeaponType.HSRIFLE, "HSBulletRiffleReflect", "PickupWeaponRiffleReflect", 2, 0.25f, a => a.BulletHSLaserOne(), a => a.PickupRevolver()) },
        { WeaponType.HSPickupWeaponRevolverReflect, new WeaponData(global::WeaponType.DEFAULT, "HSBulletRevolverReflect", "PickupWeaponRevolverReflect", 1, 0.3f, a => a.BulletHSLaserOne(), a => a.PickupRevolver()) },
        { WeaponType.DGPickupWeaponSwordOne, new WeaponData(global::WeaponType.MACE, "DGBulletSwordOne", "PickupWeaponSwordOne", 3, 0.4f, a => a.AxeSwosh(), a => a.PickupAxe()) }
    };

    // Rounds an ammo pickup adds to the current weapon, times its multiplier.
    private const int ammoPerPickup = 10;

    public List<Weapon> listWeapons;
    public int currentWeaponIndex;
    /// <summary>
    /// The kind of the current weapon; the bullets it fires carry it.
    /// </summary>
    public WeaponType weaponType;
    /// <summary>
    /// Where shots leave the weapon.
    /// </summary>
    public GameObject weaponHead;
    public GameObject weaponSprite;
    /// <summary>
    /// The aim in degrees, kept up to date by the player controller.
    /// </summary>
    public float angleToShoot;

    // The kind held in each slot of listWeapons, which only carries what the HUD shows.
    private WeaponType[] slotTypes;
    private float shotTime;

    public int CurrentAmmo
    {
        get
        {
            return listWeapons[currentWeaponIndex].ammoAmount;
        }
    }

    void Awake()
    {
        // Made here rather than shared with the prefab, so every player starts with two empty
        // slots of its own.
        listWeapons = new List<Weapon> { new Weapon(), new Weapon() };
        slotTypes = new WeaponType[listWeapons.Count];
    }

    void Update()
    {
        shotTime -= Time.deltaTime;
    }

    /// <summary>
    /// Fires one shot of the current weapon along angleToShoot, unless the last shot was less than
    /// the weapon's fire rate ago, the slot is empty, or a weapon that uses ammo has none left.
    /// </summary>
    public void Attack(float angleToShoot)
    {
        WeaponData data;
        if (shotTime > 0 || !weaponData.TryGetValue(weaponType, out data))
        {
            return;
        }

        Weapon weapon = listWeapons[currentWeaponIndex];
        bool melee = data.kind == global::WeaponType.AXE || data.kind == global::WeaponType.MACE;
        if (!melee && weapon.ammoAmount <= 0)
        {
            return;
        }

        shotTime = data.fireRate;

        // Pooled shots may keep their last transform, so position and rotation are set again.
        GameObject bulletGO = TrashMan.spawn((GameObject)Resources.Load(data.bulletName), weaponHead.transform.position, Quaternion.Euler(0, 0, angleToShoot));
        bulletGO.transform.position = weaponHead.transform.position;
        bulletGO.transform.rotation = Quaternion.Euler(0, 0, angleToShoot);

        Bullet bullet = bulletGO.GetComponent<Bullet>();
        bullet.isEnemyShot = false;
        bullet.weaponType = weaponType;
        bullet.damage = data.damage;
        bullet.playerController = GetComponentInParent<PlayerController>();
        bullet.SetVelocity(angleToShoot);

        // A grenade passes its player on to the blast it leaves.
        BulletGranadeLauncher granade = bulletGO.GetComponent<BulletGranadeLauncher>();
        if (granade != null)
        {
            granade.playerController = bullet.playerController;
        }

        if (!melee && ModManager.Instance.IsInfiniteAmmo != 1)
        {
            weapon.ammoAmount--;
        }

        data.shotSound(AudioManager.Instance);
    }

    /// <summary>
    /// Steps to the next slot that holds a weapon; with no other weapon the current one stays.
    /// </summary>
    public void ChangeWeapon()
    {
        for (int i = 1; i < listWeapons.Count; i++)
        {
            int index = (currentWeaponIndex + i) % listWeapons.Count;
            if (listWeapons[index].weaponType != global::WeaponType.DISARMED)
            {
                SelectWeapon(index);
                return;
            }
        }
    }

    /// <summary>
    /// Takes up a weapon with ammo rounds and makes it the current one. A weapon already held gets
    /// the rounds added; a new one goes into an empty slot, or replaces the current weapon when
    /// both slots are full. playSound is false when the spawner hands out the first weapon.
    /// </summary>
    public void PickupWeapon(WeaponType weaponType, int ammo, bool playSound)
    {
        WeaponData data = weaponData[weaponType];

        int slot = System.Array.IndexOf(slotTypes, weaponType);
        if (slot >= 0)
        {
            listWeapons[slot].ammoAmount += ammo;
        }
        else
        {
            slot = System.Array.IndexOf(slotTypes, WeaponType.Gun);
            if (slot < 0)
            {
                slot = currentWeaponIndex;
            }
            slotTypes[slot] = weaponType;
            listWeapons[slot].weaponType = data.kind;
            listWeapons[slot].ammoAmount = ammo;
        }

        SelectWeapon(slot);

        if (playSound)
        {
            data.pickupSound(AudioManager.Instance);
        }
    }

    public void OnPickupAmmoIncreaseCurrentAmmo(int multiplier)
    {
        if (weaponType != WeaponType.Gun)
        {
            listWeapons[currentWeaponIndex].ammoAmount += ammoPerPickup * multiplier;
        }
    }

    /// <summary>
    /// Drops the current weapon as its pickup at position, pushed along angle, and empties its
    /// slot. The pickup holds the ammo its prefab gives, not the rounds that were left.
    /// </summary>
    public void ReleaseWeapon(Vector3 position, float angle)
    {
        WeaponData data;
        if (!weaponData.TryGetValue(weaponType, out data))
        {
            return;
        }

        GameObject pickup = PhotonNetwork.Instantiate(data.pickupName, position, Quaternion.identity, 0);
        pickup.GetComponent<PickupWeapon>().KnockBackReversi(pickup, angle, 200);

        slotTypes[currentWeaponIndex] = WeaponType.Gun;
        listWeapons[currentWeaponIndex] = new Weapon();
        SelectWeapon(currentWeaponIndex);
    }

    private void SelectWeapon(int index)
    {
        currentWeaponIndex = index;
        weaponType = slotTypes[index];
    }
}
