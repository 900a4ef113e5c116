using UnityEngine;

/// <summary>
/// Persistent singleton holding the player's settings saved in PlayerPrefs. A saved value wins;
/// until one is saved, the field default applies. Volumes and CameraShake are percentages, the
/// on/off settings are 0 or 1.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    private int soundSourceVolume = 100;
    private int musicSourceVolume = 100;
    private int ambientSourceVolume = 100;
    private int explosionLight = 1;
    private int lightEffectStyle = 1;
    private float orthographicSizeAdventurePC = 10f;
    private int cameraShake = 100;
    private int crossHairSpeed = 10;
    private int difficultyLevels = 1;
    private int statusPadCharacter = 1;
    private int statusEnemyCounter = 1;
    private int statusMiniMap = 1;
    private int statusTimer = 1;
    private int statusPadBoss = 1;
    public static SettingsManager Instance = null;

    void Awake(){
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    public int SoundSourceVolume {
        get {
            return PlayerPrefs.HasKey("SoundSourceVolume") ? PlayerPrefs.GetInt("SoundSourceVolume") : soundSourceVolume;
        }
    }
    public int MusicSourceVolume {
        get {
            return PlayerPrefs.HasKey("MusicSourceVolume") ? PlayerPrefs.GetInt("MusicSourceVolume") : musicSourceVolume;
        }
    }
    public int AmbientSourceVolume {
        get {
            return PlayerPrefs.HasKey("AmbientSourceVolume") ? PlayerPrefs.GetInt("AmbientSourceVolume") : ambientSourceVolume;
        }
    }
    /// <summary>
    /// 1 adds a point light to explosions.
    /// </summary>
    public int ExplosionLight {
        get {
            return PlayerPrefs.HasKey("ExplosionLight") ? PlayerPrefs.GetInt("ExplosionLight") : explosionLight;
        }
    }
    /// <summary>
    /// 0 turns the liquid light camera off; other values keep it.
    /// </summary>
    public int LightEffectStyle {
        get {
            return PlayerPrefs.HasKey("LightEffectStyle") ? PlayerPrefs.GetInt("LightEffectStyle") : lightEffectStyle;
        }
    }
    /// <summary>
    /// Camera zoom of the adventure mode on PC, changed in game by the zoom keys. Values outside
    /// 1–20 are ignored without error, and nothing is saved.
    /// </summary>
    public float OrthographicSizeAdventurePC {
        get {
            return PlayerPrefs.HasKey("OrthographicSizeAdventurePC") ? PlayerPrefs.GetFloat("OrthographicSizeAdventurePC") : orthographicSizeAdventurePC;
        }
        set {
            if (value >= 1 && value <= 20) { orthographicSizeAdventurePC = value; PlayerPrefs.SetFloat("OrthographicSizeAdventurePC", orthographicSizeAdventurePC); PlayerPrefs.Save(); }
        }
    }
    public int CameraShake {
        get {
            return PlayerPrefs.HasKey("CameraShake") ? PlayerPrefs.GetInt("CameraShake") : cameraShake;
        }
    }
    /// <summary>
    /// World units per second the crosshair moves at full stick.
    /// </summary>
    public int CrossHairSpeed {
        get {
            return PlayerPrefs.HasKey("CrossHairSpeed") ? PlayerPrefs.GetInt("CrossHairSpeed") : crossHairSpeed;
        }
    }
    /// <summary>
    /// 0 easy, 1 normal, 2 hard.
    /// </summary>
    public int DifficultyLevels {
        get {
            return PlayerPrefs.HasKey("DifficultyLevels") ? PlayerPrefs.GetInt("DifficultyLevels") : difficultyLevels;
        }
    }
    public int StatusPadCharacter {
        get {
            return PlayerPrefs.HasKey("StatusPadCharacter") ? PlayerPrefs.GetInt("StatusPadCharacter") : statusPadCharacter;
        }
    }
    public int StatusEnemyCounter {
        get {
            return PlayerPrefs.HasKey("StatusEnemyCounter") ? PlayerPrefs.GetInt("StatusEnemyCounter") : statusEnemyCounter;
        }
    }
    public int StatusMiniMap {
        get {
            return PlayerPrefs.HasKey("StatusMiniMap") ? PlayerPrefs.GetInt("StatusMiniMap") : statusMiniMap;
        }
    }
    public int StatusTimer {
        get {
            return PlayerPrefs.HasKey("StatusTimer") ? PlayerPrefs.GetInt("StatusTimer") : statusTimer;
        }
    }
    public int StatusPadBoss {
        get {
            return PlayerPrefs.HasKey("StatusPadBoss") ? PlayerPrefs.GetInt("StatusPadBoss") : statusPadBoss;
        }
    }
}
