/*
 * Runs the up-well mode under the same end-of-round rule as platform leap. A round ends when no
 * objects tagged "Player" are left, and only the master client counts them, every frame. At zero,
 * it shows the level-completed message and, six seconds later, loads the next map through the base
 * class; the loadNextMap latch keeps this to one run. The helpers update room custom properties
 * only for keys that already exist.
 */
using UnityEngine;
using System.Collections;

public class GameModeUpWell : GameModeBase
{
    /// <summary>
    /// Updated only on the master client; other clients keep 0 and rely on the isMasterClient check
    /// in Update.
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
        return GameMode.UpWell;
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
            // Increments the cached count by one, for example from 4 to 5.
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
            // Only active objects carrying the tag are counted.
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

        // Six seconds pass between the message and the scene change.
        yield return new WaitForSeconds(6);

        LoadNextMap();
    }
}
