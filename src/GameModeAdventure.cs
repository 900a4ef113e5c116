/*
 * Runs the adventure mode. Once GameManager reports no live enemies, the master client waits a
 * second and then spawns a networked next-level pickup at the last enemy's position, along with a
 * burst of explosions, sounds and camera shake. The loadNextMap latch stops this from starting
 * twice. Moving on is a separate step: LoadNextMapPublicMethod pauses the Timer and then calls the
 * base LoadNextMap. The Set and Increase helpers write counters and the seed into the room's
 * custom properties, where every client can read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles team adventure game mode logic
/// </summary>
public class GameModeAdventure : GameModeBase
{
    private int enemiesLive;
    /// <summary>
    /// Latch set when the end sequence starts; nothing in this class clears it.
    /// </summary>
    private bool loadNextMap;

    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static GameModeAdventure Instance = null;


    public override void OnSetup()
    {
    }


    public override void OnTearDown()
    {
    }


    public override GameMode GetGameModeType()
    {
        return GameMode.Adventure;
    }


    private void Awake()
    {
        // With automatic scene sync on, clients follow the scene the master client loads through
        // PhotonNetwork.LoadLevel.
        PhotonNetwork.automaticallySyncScene = true;
        Instance = this;
    }


    public void SetTotalCreatedEnemies(int totalCreatedEnemies)
    {
        string key = "TCE";
        ExitGames.Client.Photon.Hashtable command = new ExitGames.Client.Photon.Hashtable();
        // A key is written only if the room already has it; otherwise an empty table is sent and
        // nothing changes. The three helpers below follow the same rule.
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
            // Adds one to the locally cached value, so 4 becomes 5. The stored value must be an
            // int for the cast to succeed.
            command[key] = (int)PhotonNetwork.room.customProperties[key] + 1;
        }
        PhotonNetwork.room.SetCustomProperties(command);
    }

    public override bool IsRoundFinished()
    {
        // Reads the count kept by GameManager rather than any field of this class.
        return GameManager.Instance.enemiesLive == 0;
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

        // Only the active mode's master client starts the sequence, and only once.
        if (IsRoundFinished() && !loadNextMap)
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (!loadNextMap)
                {
                    loadNextMap = true;
                    StartCoroutine(SpawnEffectNextLevel());
                }
            }
        }
    }

    private IEnumerator SpawnEffectNextLevel()
    {
        // lastEnemy is read after this delay, so it must still exist at that point.
        yield return new WaitForSeconds(1f);

        // All four cartridge values run the same sequence, and any other value spawns nothing.
        // InstantiateSceneObject creates the pickup as a room object in group 0 with no
        // instantiation data.
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                PhotonNetwork.InstantiateSceneObject("HSPickupNextLevel", GameManager.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                // The coroutine runs up to its first yield before EffectSpawn starts the 1 s spawn
                // shake. So only the first explosion shake takes effect, and the ones requested
                // during that second are refused.
                StartCoroutine(ExplosionEffect(GameManager.Instance.lastEnemy.transform.position));
                EffectSpawn(GameManager.Instance.lastEnemy.transform.position);
                InstantiateExplosion(GameManager.Instance.lastEnemy.transform.position);
                // The impact sound plays here and again 0.25 s later, from the Invoke in
                // EffectSpawn.
                EffectSpawnSFXImpact();
                break;

            case GameManager.GameModeCartridge.GB:
                PhotonNetwork.InstantiateSceneObject("HSPickupNextLevel", GameManager.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                StartCoroutine(ExplosionEffect(GameManager.Instance.lastEnemy.transform.position));
                EffectSpawn(GameManager.Instance.lastEnemy.transform.position);
                InstantiateExplosion(GameManager.Instance.lastEnemy.transform.position);
                EffectSpawnSFXImpact();
                break;

            case GameManager.GameModeCartridge.HS:
                PhotonNetwork.InstantiateSceneObject("HSPickupNextLevel", GameManager.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                StartCoroutine(ExplosionEffect(GameManager.Instance.lastEnemy.transform.position));
                EffectSpawn(GameManager.Instance.lastEnemy.transform.position);
                InstantiateExplosion(GameManager.Instance.lastEnemy.transform.position);
                EffectSpawnSFXImpact();
                break;

            case GameManager.GameModeCartridge.RD:
                PhotonNetwork.InstantiateSceneObject("HSPickupNextLevel", GameManager.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                StartCoroutine(ExplosionEffect(GameManager.Instance.lastEnemy.transform.position));
                EffectSpawn(GameManager.Instance.lastEnemy.transform.position);
                InstantiateExplosion(GameManager.Instance.lastEnemy.transform.position);
                EffectSpawnSFXImpact();
                break;
        }
    }

    private void EffectSpawn(Vector2 pos)
    {
        AudioManager.Instance.EffectSpawn();
        Invoke("EffectSpawnSFXImpact", 0.25f);

        // The effect appears 0.2 units above the position. Cancelling its timed destruction keeps
        // it in the scene, and its x scale shrinks by 0.2.
        GameObject effect = (GameObject)Instantiate(Resources.Load("EffectSpawnTwo"), new Vector2(pos.x, pos.y + 0.2f), Quaternion.identity);
        // The prefab must have a Destroy component, or this throws.
        effect.GetComponent<Destroy>().CancelInvokeDestroy();
        effect.transform.localScale += new Vector3(-0.2f, 0, 0);

        CameraFollow.Instance.ShakeSpawn();
    }

    public void InstantiateExplosion(Vector2 pos)
    {
        // Takes an explosion from the TrashMan pool and marks it so it does not hit players.
        GameObject explosion = TrashMan.spawn(TrashMan.instance.HSExplosion, pos, Quaternion.identity);
        Explosion explosionComponent = explosion.GetComponent<Explosion>();
        explosionComponent.hitPlayer = false;
        explosion.transform.position = pos;
    }

    private void EffectSpawnSFXImpact()
    {
        AudioManager.Instance.EffectSpawnBoom();
    }

    public void LoadNextMapPublicMethod()
    {
        StartCoroutine(LoadNextMapCoroutine());
    }

    private IEnumerator LoadNextMapCoroutine()
    {
        // Pauses the Timer, waits 0.05 s, then loads the next map through the base class.
        Timer.Instance.Pause();

        yield return new WaitForSeconds(0.05f);

        LoadNextMap();
    }

    private IEnumerator ExplosionEffect(Vector2 pos)
    {
        // Fifteen blasts spaced 0.08 to 0.1 s apart, about 1.2 to 1.5 s in all. They land up to
        // 3.5 units either side of the point, from 1 below to 4 above.
        for (int i = 0; i < 15; i++)
        {
            AudioManager.Instance.Explosion();
            Vector2 position = new Vector2((pos.x + (Random.Range(-3.5f, 3.5f))), ((pos.y + Random.Range(-1f, 4f))));
            GameObject explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, position, Quaternion.identity);
            explosion.transform.position = position;

            // The point light is spawned only when the ExplosionLight setting is 1.
            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, position, Quaternion.identity);
                explosionPointLight.transform.position = position;
            }

            GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, position, Quaternion.identity);
            explosionParticleSystem.transform.position = position;

            CameraFollow.Instance.ShakeCameraExplosion();
            InstantiateExplosionHole(position);

            yield return new WaitForSeconds(Random.Range(0.08f, 0.1f));
        }
    }

    public void InstantiateExplosionHole(Vector2 pos)
    {
        // The hole is loaded from Resources and instantiated directly rather than taken from the
        // pool.
        Instantiate(Resources.Load("MSExplosionHole"), pos, Quaternion.identity);
    }
}
