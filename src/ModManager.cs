/*
 * Holds optional gameplay modifiers as a singleton kept across scenes, each read through a
 * property that prefers a value saved in PlayerPrefs over the field. Setters drop out-of-range
 * values and save valid ones at once.
 */
using UnityEngine;

public class ModManager : MonoBehaviour
{
    private int modEnabled;
    private int isInfiniteAmmo;
    private int isImmortal;
    /// <summary>
    /// Defaults used until a value is saved; the flags start at 0.
    /// </summary>
    private int enemyProbability = 8;
    private int enemyBossProbability = 20;
    public static ModManager Instance = null;

    void Awake(){
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    void Start() {
        // Unlocks mods in memory after three hours of total play, but a saved ModEnabled key still
        // wins in the getter.
        if (Timer.Instance.GetIntHours(PlayerStatistics.Instance.GetTotalTimePlayed()) >= 3) {
            modEnabled = 1;
        }
    }
    public int ModEnabled { 
        get {
            return PlayerPrefs.HasKey("ModEnabled") ? PlayerPrefs.GetInt("ModEnabled") : modEnabled; 
        }
        set {  
            if (value >= 0 && value <= 1) { modEnabled = value; PlayerPrefs.SetInt("ModEnabled", modEnabled); PlayerPrefs.Save(); } 
        }
    }
    public int EnemyProbability { 
        get {
            return PlayerPrefs.HasKey("EnemyProbability") ? PlayerPrefs.GetInt("EnemyProbability") : enemyProbability; 
        }
        set {
            // Only 8 to 100 is accepted; 7 or 101 is ignored and the previous value stays.
            if (value >= 8 && value <= 100) { enemyProbability = value; PlayerPrefs.SetInt("EnemyProbability", enemyProbability); PlayerPrefs.Save(); } 
        }
    }
    public int IsInfiniteAmmo { 
        get {
            return PlayerPrefs.HasKey("IsInfiniteAmmo") ? PlayerPrefs.GetInt("IsInfiniteAmmo") : isInfiniteAmmo; 
        }
        set {
            if (value >= 0 && value <= 1) { isInfiniteAmmo = value; PlayerPrefs.SetInt("IsInfiniteAmmo", isInfiniteAmmo); PlayerPrefs.Save(); } 
        }
    }
    public int IsImmortal { 
        get {
            return PlayerPrefs.HasKey("IsImmortal") ? PlayerPrefs.GetInt("IsImmortal") : isImmortal; 
        }
        set {
            if (value >= 0 && value <= 1) { isImmortal = value; PlayerPrefs.SetInt("IsImmortal", isImmortal); PlayerPrefs.Save(); } 
        }
    }

}
