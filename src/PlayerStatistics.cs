using UnityEngine;

/// <summary>
/// Persistent singleton keeping the player's number of deaths and total time played (seconds) in
/// PlayerPrefs, so both add up across runs of the game.
/// </summary>
public class PlayerStatistics : MonoBehaviour
{
    public static PlayerStatistics Instance = null;

    void Awake(){
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    public int GetNumberDeaths() {
        return PlayerPrefs.HasKey("NumberDeaths") ? PlayerPrefs.GetInt("NumberDeaths") : 0;
    }
    public void IncreaseNumberDeaths() {
        PlayerPrefs.SetInt("NumberDeaths", GetNumberDeaths() + 1);
        PlayerPrefs.Save();
    }
    public float GetTotalTimePlayed() {
        return PlayerPrefs.HasKey("TotalTimePlayed") ? PlayerPrefs.GetFloat("TotalTimePlayed") : 0f;
    }
    public void IncreaseTotalTimePlayed(float time) {
        PlayerPrefs.SetFloat("TotalTimePlayed", GetTotalTimePlayed() + time);
        PlayerPrefs.Save();
    }
}
