// Stand-in for the TrashMan object pool asset (global namespace), with the game's prefab fields; plain C#, no engine.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool placed in the scene. spawn reuses a despawned copy of a prefab when there is one and
/// instantiates a new copy otherwise; despawn deactivates a copy and keeps it under the pool's
/// object, so kept copies last as long as the pool does.
/// </summary>
public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;

    // Prefabs the game spawns through the pool (set in the scene).
    public GameObject GBEnemyAngelBullet;
    public GameObject GBEnemyBoss01BulletWeapon;
    public GameObject GBEnemySpiderFlyBullet;
    public GameObject GEExplosionParticleSystem;
    public GameObject GEExplosionPointLight;
    public GameObject HSExplosion;
    public GameObject MSBulletGranadeLauncherExplosion;
    public GameObject MSEnemyBoss01BulletMachineGun;
    public GameObject MSEnemyBoss01BulletRocket;
    public GameObject MSEnemyGhostHumanBullet;
    public GameObject MSExplosion;
    public GameObject MSShootImpact;

    // Which prefab each copy came from, and the despawned copies of each prefab.
    private readonly Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();
    private readonly Dictionary<GameObject, Stack<GameObject>> despawned = new Dictionary<GameObject, Stack<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Reactivates a despawned copy of the prefab at position/rotation (placed before it is
    /// activated, so its OnEnable sees them), or instantiates a new copy there.
    /// </summary>
    public static GameObject spawn(GameObject go, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
    {
        Stack<GameObject> kept;
        if (instance.despawned.TryGetValue(go, out kept))
        {
            while (kept.Count > 0)
            {
                GameObject copy = kept.Pop();
                // A copy destroyed by someone else is no longer in the pool.
                if (copy == null)
                {
                    instance.prefabOfCopy.Remove(copy);
                    continue;
                }
                copy.transform.SetParent(null);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                copy.SetActive(true);
                return copy;
            }
        }

        GameObject created = (GameObject)Object.Instantiate(go, position, rotation);
        instance.prefabOfCopy[created] = go;
        return created;
    }

    /// <summary>
    /// Deactivates a pooled copy and keeps it for reuse; an object that did not come from the pool
    /// is destroyed.
    /// </summary>
    public static void despawn(GameObject go)
    {
        GameObject prefab;
        if (instance == null || !instance.prefabOfCopy.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }

        Stack<GameObject> kept;
        if (!instance.despawned.TryGetValue(prefab, out kept))
        {
            kept = new Stack<GameObject>();
            instance.despawned[prefab] = kept;
        }
        if (kept.Contains(go))
        {
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(instance.transform);
        kept.Push(go);
    }
}
