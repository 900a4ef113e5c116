using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that outlives scene loads and holds the game state the scripts read: the cartridge
/// and mode being played, the chosen character and its prefabs, the local players' input, the
/// sprite-shape sprites, and the live enemy count.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Game mode and cartridge together; Null is no particular mode.
    /// </summary>
    public enum GameModeType
    {
        Null,
        MSAdventure,
        GBAdventure,
        HSAdventure,
        RDAdventure,
        SurvivalMS,
        SurvivalGB,
        DownWellMS,
        DownWellGB
    }

    /// <summary>
    /// Art set the game is played with; it picks the characters, the starting weapon, the menu
    /// scene and the game-over canvas.
    /// </summary>
    public enum GameModeCartridge
    {
        MS,
        GB,
        HS,
        RD
    }

    public GameModeCartridge gameModeCartridge;
    public GameModeType gameModeType;

    /// <summary>
    /// Character prefabs per cartridge (HS uses the DG list); characterType indexes them.
    /// </summary>
    public GameObject[] charactersMSTopDown;
    public GameObject[] charactersGBTopDown;
    public GameObject[] charactersRDTopDown;
    public GameObject[] charactersDGTopDown;
    public int characterType;

    /// <summary>
    /// One action set per local player; Awake makes the first, keyboard and mouse.
    /// </summary>
    public List<PlayerActions> playerActions = new List<PlayerActions>();
    public GameObject currentPlayerGO;

    /// <summary>
    /// Set when the player returns to the main menu, so the menu starts its music.
    /// </summary>
    public bool playMainMenuMusic = true;

    public Sprite spriteShapeCircularLiquid;
    public Sprite spriteShapeCircularOneColor;
    public Sprite spriteShapeCircularTwoColors;
    public Sprite spriteShapeElipseOneColor;
    public Sprite spriteShapeElipseThreeColors;

    /// <summary>
    /// Number of live enemies in the scene (tagged EnemyLive or EnemyLiveBoss; a dead enemy is
    /// retagged EnemyDead), counted every frame.
    /// </summary>
    public int enemiesLive;
    /// <summary>
    /// The last live enemy seen. When the last one dies it stays set to that enemy, so the
    /// adventure mode drops the next-level pickup where it died.
    /// </summary>
    public GameObject lastEnemy;

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static GameManager Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            playerActions.Add(new PlayerActions());
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyLive");
        GameObject[] bosses = GameObject.FindGameObjectsWithTag("EnemyLiveBoss");
        enemiesLive = enemies.Length + bosses.Length;

        if (enemies.Length > 0)
        {
            lastEnemy = enemies[0];
        }
        else if (bosses.Length > 0)
        {
            lastEnemy = bosses[0];
        }
    }
}
