using UnityEngine;

/// <summary>
/// Per-scene rectangle (world units) that enemies, and bosses in their own rectangle, are kept in.
/// </summary>
public class Limits : MonoBehaviour
{
    public float clampEnemyMinPosX;
    public float clampEnemyMaxPosX;
    public float clampEnemyMinPosY;
    public float clampEnemyMaxPosY;
    public float clampEnemyBossMinPosX;
    public float clampEnemyBossMaxPosX;
    public float clampEnemyBossMinPosY;
    public float clampEnemyBossMaxPosY;

    /// <summary>
    /// Always overwritten, so Instance points to the current scene's limits.
    /// </summary>
    public static Limits Instance = null;

    void Awake()
    {
        Instance = this;
    }
}
