/*
 * Abstract base for game modes: each subclass reports its mode type, team use and end-of-round
 * condition, and supplies setup and teardown hooks. While it is the current mode, Update sums the
 * real time spent with the round finished and lets the master client call LoadNextMap. Online,
 * that resets the room's round properties for the next map-queue entry; offline, it loads
 * LevelManager's next level.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles base game mode logic
/// </summary>
public abstract class GameModeBase : MonoBehaviour
{
    /// <summary>
    /// Real seconds the round has stayed finished; reset to 0 on any frame where it is not.
    /// </summary>
    private float m_EndRoundTime;
    private float m_LastRealTime;


    public abstract GameMode GetGameModeType();


    public abstract bool IsUsingTeams();


    public abstract void OnSetup();


    public abstract void OnTearDown();


    public abstract bool IsRoundFinished();


    private void Awake()
    {
        PhotonNetwork.automaticallySyncScene = true;
    }

    private void Update()
    {
        if (GameModeManager.CurrentGameMode != this)
        {
            return;
        }

        if (IsRoundFinished())
        {
            Debug.Log("IsRoundFinished");
            m_EndRoundTime += Time.realtimeSinceStartup - m_LastRealTime;

            if (PhotonNetwork.isMasterClient)
            {
                LoadNextMap();
            }
        }
        else
        {
            m_EndRoundTime = 0;
            Debug.Log("IsRoundFinished NOT YET");
        }

        m_LastRealTime = Time.realtimeSinceStartup;
    }


    protected void SetRoundStartTime()
    {
        // PhotonNetwork.time is synchronised with the server, so every client reads the same start
        // time under "ST".
        ExitGames.Client.Photon.Hashtable newProps = new ExitGames.Client.Photon.Hashtable() { { "ST", PhotonNetwork.time } };
        PhotonNetwork.room.SetCustomProperties(newProps);
    }

    public float GetEndRoundTime()
    {
        return m_EndRoundTime;
    }


    protected void LoadNextMap()
    {
        if (!PhotonNetwork.offlineMode)
        {
            MapQueueEntry nextMap = MapQueue.GetNextMap();

            int mapIndex = (int)PhotonNetwork.room.customProperties["MI"];
            // Wraps around the queue, so index 2 with a length of 3 gives 0. "MI" must already
            // hold an int.
            int nextMapIndex = (mapIndex + 1) % MapQueue.GetCurrentMapQueueLength();

            // Round counters go back to zero, except TCE, which starts at 1.
            ExitGames.Client.Photon.Hashtable newProps = new ExitGames.Client.Photon.Hashtable()
            {
                { "RS", 0 },
                { "BS", 0 },
                { "TCE", 1 },
                { "TDE", 0 },
                { "MC", 0 },
                { "MI", nextMapIndex },
                { "C0", nextMap.Name },
                { "C1", (int)nextMap.Mode }
            };

            PhotonNetwork.room.SetCustomProperties(newProps);
            PhotonNetwork.LoadLevel(nextMap.Name);
        }
        else
        {
            PhotonNetwork.LoadLevel(LevelManager.Instance.nextLevelName);
        }
    }
}
