/*
 * Ends a platform-leap round when no objects tagged "Player" remain. The master client recounts
 * them every frame. Once the count is zero, it shows the level-completed message, waits six
 * seconds and loads the next map through the base class, and the loadNextMap latch makes this
 * happen once. The Set and Increase helpers write room custom properties only for keys the room
 * already has.
 */
using UnityEngine;
using System.Collections;

public class GameModePlatformLeap : GameModeBase
{
    /// <summary>
    /// Counted only on the master client. Elsewhere it keeps its default of 0, so IsRoundFinished
    /// reports true there, and Update guards the load with isMasterClient.
    /// </summary>
    private int playersLive;
    private bool loadNextMap;


    public override void OnSetup()
    {
    }


    public override void OnTearDown()
    {
    }


    public override GameMode GetGameModeType()
    {
        return GameMode.PlatformLeap;
    }


    public void SetTotalCreatedEnemies(int totalCreatedEnemies)
    {
        string key = "TCE";
        ExitGames.Client.Photon.Hashtable command = new ExitGames.Client.Photon.Hashtable();
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            command[key] = totalCreatedEnemies;
        }
        PhotonNetwork.room.SetCustomProperties(command);
    }

    public void SetSeed(string seed)
    {
        string key = "MS";
        ExitGames.Client.Photon.Hashtable command = new ExitGames.Client.Photon.Hashtable();
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            command[key] = seed;
        }
        PhotonNetwork.room.SetCustomProperties(command);
    }

    public void SetMapCreated(int mapCreated)
    {
        string key = "MC";
        ExitGames.Client.Photon.Hashtable command = new ExitGames.Client.Photon.Hashtable();
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            command[key] = mapCreated;
        }
        PhotonNetwork.room.SetCustomProperties(command);
    }

    public void IncreaseTotalDeadEnemies()
    {
        string key = "TDE";
        ExitGames.Client.Photon.Hashtable command = new ExitGames.Client.Photon.Hashtable();
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            // Adds one to the cached value, so 4 becomes 5.
            command[key] = (int)PhotonNetwork.room.customProperties[key] + 1;
        }
        PhotonNetwork.room.SetCustomProperties(command);
    }

    public override bool IsRoundFinished()
    {
        return playersLive == 0;
    }


    public override bool IsUsingTeams()
    {
        return true;
    }


    private void Update()
    {
        if (GameModeManager.CurrentGameMode != this)
        {
            return;
        }

        if (PhotonNetwork.isMasterClient)
        {
            // FindGameObjectsWithTag returns only active objects, so inactive players are not
            // counted.
            playersLive = GameObject.FindGameObjectsWithTag("Player").Length;
        }

        if (IsRoundFinished() && !loadNextMap && PhotonNetwork.isMasterClient)
        {
            if (!loadNextMap)
            {
                loadNextMap = true;
                StartCoroutine(LoadNextMapCoroutine());
            }
        }
    }

    private IEnumerator LoadNextMapCoroutine()
    {
        LevelManager.Instance.ShowMessageLevelCompleted();

        // Leaves the message on screen for six seconds before the scene changes.
        yield return new WaitForSeconds(6);

        LoadNextMap();
    }
}
