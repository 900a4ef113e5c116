using UnityEngine;

/// <summary>
/// Persistent singleton that counts the time played since the last Reset, only while not paused.
/// It starts paused; each level's LevelManager unpauses it. The string helpers split a time in
/// seconds into two-digit hours, minutes and seconds for the HUD and the game-over screen.
/// </summary>
public class Timer : MonoBehaviour
{
    private float playedTime;
    private bool isPaused = true;
    public static Timer Instance = null;

    void Awake()
    {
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

    void Update()
    {
        // Time.deltaTime follows Time.timeScale, so a stopped game adds nothing either.
        if (!isPaused)
        {
            playedTime += Time.deltaTime;
        }
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void UnPause()
    {
        isPaused = false;
    }

    /// <summary>
    /// Sets the played time back to zero; a paused timer stays paused.
    /// </summary>
    public void Reset()
    {
        playedTime = 0;
    }

    /// <summary>
    /// Seconds played since the last Reset.
    /// </summary>
    public float GetPlayedTime()
    {
        return playedTime;
    }

    /// <summary>
    /// Whole hours in time (seconds); 3 h 59 min gives 3.
    /// </summary>
    public int GetIntHours(float time)
    {
        return (int)(time / 3600);
    }

    public string GetStringHours(float time)
    {
        return GetIntHours(time).ToString("00");
    }

    /// <summary>
    /// Minutes past the whole hour, 00 to 59.
    /// </summary>
    public string GetStringMinutes(float time)
    {
        return ((int)(time / 60) % 60).ToString("00");
    }

    /// <summary>
    /// Seconds past the whole minute, 00 to 59.
    /// </summary>
    public string GetSeconds(float time)
    {
        return ((int)time % 60).ToString("00");
    }

    public string GetStringHours()
    {
        return GetStringHours(playedTime);
    }

    public string GetStringMinutes()
    {
        return GetStringMinutes(playedTime);
    }

    public string GetStringSeconds()
    {
        return GetSeconds(playedTime);
    }

    /// <summary>
    /// Milliseconds past the whole second of the played time, 000 to 999.
    /// </summary>
    public string GetStringMiliSeconds()
    {
        return ((int)(playedTime * 1000) % 1000).ToString("000");
    }
}
