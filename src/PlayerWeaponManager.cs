/*
 * Keeps one object alive across scene loads, holding the weapon sprites set in the scene, and
 * reached through Instance. Awake keeps the first copy and removes any later one.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton holding the weapon icons the HUD's weapon slots show.
/// </summary>
public class PlayerWeaponManager : MonoBehaviour
{
    public Sprite weaponSpriteDisarmed;
    public Sprite weaponSpriteRevolverGUIStatusPad;
    public Sprite weaponSpriteMachineGunGUIStatusPad;
    public Sprite weaponSpriteBazookaGUIStatusPad;
    public Sprite weaponSpriteBouncingBallGUIStatusPad;
    public Sprite weaponSpriteMachineGunTwoGUIStatusPad;
    public Sprite weaponSpriteShotGunGUIStatusPad;
    public Sprite weaponSpriteAssaultRiffleGUIStatusPad;
    public Sprite weaponSpriteGranadeLauncherGUIStatusPad;
    public Sprite weaponSpriteRevolverTwoGUIStatusPad;
    public Sprite weaponSpriteArrowBowGUIStatusPad;
    public Sprite weaponSpriteAxeGUIStatusPad;
    public Sprite weaponSpriteDevilForkGUIStatusPad;
    public Sprite weaponSpriteMaceOneGUIStatusPad;
    public Sprite weaponSpriteHSRifleGUIStatusPad;
    public static PlayerWeaponManager Instance = null;

    void Awake()
    {
        // The first copy to wake becomes Instance. A copy in a scene loaded later destroys its own
        // object, so the sprites set on the first copy stay the ones in use.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
