/*
 * Trigger that starts a boss spawn once, when an object tagged BetterTagPlayer enters. Offline it
 * runs OnSpawn directly; online it sends an RPC buffered through the server. OnSpawn plays the
 * music, sound, visual effect and camera shake on each client and sets wasSpawned. The master
 * client then creates the enemy over the network after 1.5 seconds and removes this trigger.
 */
using UnityEngine;
using BetterTags;

public class SpawnEnemy : Photon.MonoBehaviour
{

    public GameObject enemyGO;
    private bool wasSpawned = false;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.GetComponent<BetterTags.Tag>() && coll.gameObject.GetComponent<BetterTags.Tag>().HasTag("BetterTagPlayer") && CanSpawn()){
            SpawnEnemyGO();
        }
    }


    private void SpawnEnemyGO()
    {
        if (PhotonNetwork.offlineMode)
        {
            OnSpawn();
        }
        else
        {
            // Buffered via the server, so clients that join later still run OnSpawn and set the
            // flag.
            photonView.RPC("OnSpawn", PhotonTargets.AllBufferedViaServer);
        }
    }


    [PunRPC]
    public void OnSpawn()
    {
        // Every client plays the effects and sets the flag, which stops repeat triggers or
        // buffered calls spawning twice; only the master client spawns the enemy.
        if (!wasSpawned)
        {
            wasSpawned = true;
            EffectSpawn();

            if (PhotonNetwork.isMasterClient)
                Invoke("InstantiateEnemy", 1.5f);
        }
    }

    private void EffectSpawn()
    {
        LevelManager.Instance.PlaySoundTrackBossFight();
        AudioManager.Instance.EffectSpawn();
        Invoke("EffectSpawnSFXImpact", 0.2f);
        Object effectSpawn = Resources.Load("EffectSpawnTwo");
        // The effect appears one unit below the trigger.
        Instantiate(effectSpawn, new Vector2(transform.position.x, transform.position.y - 1), Quaternion.identity);
        CameraFollow.Instance.ShakeSpawn();
    }

    private void InstantiateEnemy()
    {
        // The enemy is created by its prefab name, so enemyGO's name must match a prefab
        // PhotonNetwork can load.
        PhotonNetwork.Instantiate(enemyGO.name, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        Destroy();
    }


    private void EffectSpawnSFXImpact()
    {
        AudioManager.Instance.EffectSpawnBoom();
    }

    public bool CanSpawn()
    {
        return !this.wasSpawned;
    }
    private void Destroy()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
