/*
 * Keeps one persistent record of what killed the player and turns it into the matching sprite. Any
 * code can set killedBy through the static Instance and read the picture back with
 * GetKilledBySprite, and Awake keeps a single instance alive across scene loads so the value
 * carries over.
 */
using UnityEngine;

public class KilledByManager : MonoBehaviour {
    /// <summary>
    /// Members take implicit values counting up from 0 in declaration order, with Undefined at 0,
    /// and Unity stores enum fields as those numbers, so inserting or reordering members changes
    /// what saved fields and scene data mean.
    /// </summary>
    public enum KilledBy
    {
        Undefined,
        GEGranadeLauncherExplosion,
        MSTrapSpike,
        MSWorm,
        MSOctopus,
        MSSkulls,
        MSGhostHuman,
        MSGhostHumanSpecial,
        MSAlienGround,
        MSRobot,
        MSVertebralSkull,
        MSDogBeast,
        MSBossOne,
        MSBossTwo,
        GBEnemyTurtle,
        GBEnemyMiniDragon,
        GBGhostForest,
        GBBossOne,
        GBSpiderFly,
        GBAngel,
        GBFish,
        GBYellowCube,
        GBRedCube,
        GBMiniDragon,
        HSExplosion,
        HSDungeoneer,
        HSPig,
        HSChicken,
        MSMachineOfDeath,
    }

    /// <summary>
    /// What killed the player.
    /// </summary>
    public KilledBy killedBy = KilledBy.MSWorm;

    /// <summary>
    /// Set by the first instance to wake and left pointing at it across scenes.
    /// </summary>
    public static KilledByManager Instance = null;

    public Sprite MSEnemyWorm;
    public Sprite MSEnemyOctopus;
    public Sprite MSEnemySkulls;
    public Sprite MSEnemyGhostHuman;
    public Sprite MSEnemyBossOne;
    public Sprite MSEnemyAlienGround;
    public Sprite MSEnemyBossTwoAlien;
    public Sprite MSEnemyRobot;
    public Sprite MSEnemyVertebralSkull;
    public Sprite MSEnemyDogBeast;
    public Sprite MSObstacleTrapSpike;
    public Sprite GranadeLauncherExplosion;
    public Sprite GBEnemyTurtle;
    public Sprite GBEnemyMiniDragon;
    public Sprite GBEnemyGhostForest;
    public Sprite GBEnemyBossOne;
    public Sprite GBEnemySpiderFly;
    public Sprite GBEnemyAngel;
    public Sprite GBEnemyFish;
    public Sprite GBEnemyYellowCube;
    public Sprite GBEnemyRedCube;
    public Sprite GBMiniDragon;
    public Sprite HSExplosion;
    public Sprite HSDungeoneer;
    public Sprite MSEnemyMachineOfDeath;

    /// <summary>
    /// The first instance to wake becomes Instance; a later one destroys its whole game object, so
    /// any other scripts on that object go with it.
    /// </summary>
    void Awake()
    {
        //if not, set instance to this
        if (Instance == null)
            Instance = this;

        //If instance already exists and it's not this:
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
         // Runs on both branches, so the surviving instance persists through scene loads and its
         // killedBy value is kept.
         DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Maps killedBy to a sprite field assigned in the inspector. Members with no case here, such
    /// as Undefined, MSGhostHumanSpecial, HSPig and HSChicken, fall through and return null, as
    /// does any case whose field was left empty, so callers must handle a null sprite.
    /// </summary>
    public Sprite GetKilledBySprite()
    {
        Sprite currentSprite=null;
        // Field names differ from member names, so match by case rather than by name; e.g.
        // killedBy = MSTrapSpike returns MSObstacleTrapSpike, and MSBossTwo returns
        // MSEnemyBossTwoAlien.
        switch (killedBy)
        {
            case KilledBy.MSWorm:
                currentSprite = MSEnemyWorm;
                break;
            case KilledBy.MSOctopus:
                currentSprite = MSEnemyOctopus;
                break;
            case KilledBy.MSSkulls:
                currentSprite = MSEnemySkulls;
                break;
            case KilledBy.MSGhostHuman:
                currentSprite = MSEnemyGhostHuman;
                break;
            case KilledBy.MSBossOne:
                currentSprite = MSEnemyBossOne;
                break;
            case KilledBy.MSAlienGround:
                currentSprite = MSEnemyAlienGround;
                break;
            case KilledBy.MSBossTwo:
                currentSprite = MSEnemyBossTwoAlien;
                break;
            case KilledBy.MSRobot:
                currentSprite = MSEnemyRobot;
                break;
            case KilledBy.MSVertebralSkull:
                currentSprite = MSEnemyVertebralSkull;
                break;
            case KilledBy.MSTrapSpike:
                currentSprite = MSObstacleTrapSpike;
                break;
            case KilledBy.GEGranadeLauncherExplosion:
                currentSprite = GranadeLauncherExplosion;
                break;
            case KilledBy.GBEnemyTurtle:
                currentSprite = GBEnemyTurtle;
                break;
            case KilledBy.GBEnemyMiniDragon:
                currentSprite = GBEnemyMiniDragon;
                break;
            case KilledBy.GBGhostForest:
                currentSprite = GBEnemyGhostForest;
                break;
            case KilledBy.MSDogBeast:
                currentSprite = MSEnemyDogBeast;
                break;
            case KilledBy.GBBossOne:
                currentSprite = GBEnemyBossOne;
                break;
            case KilledBy.GBSpiderFly:
                currentSprite = GBEnemySpiderFly;
                break;
            case KilledBy.GBAngel:
                currentSprite = GBEnemyAngel;
                break;
            case KilledBy.GBFish:
                currentSprite = GBEnemyFish;
                break;
            case KilledBy.GBYellowCube:
                currentSprite = GBEnemyYellowCube;
                break;
            case KilledBy.GBRedCube:
                currentSprite = GBEnemyRedCube;
                break;
            case KilledBy.GBMiniDragon:
                currentSprite = GBEnemyMiniDragon;
                break;
            case KilledBy.HSExplosion:
                currentSprite = HSExplosion;
                break;
            case KilledBy.HSDungeoneer:
                currentSprite = HSDungeoneer;
                break;            
            case KilledBy.MSMachineOfDeath:
                currentSprite = MSEnemyMachineOfDeath;
                break;
        }
        return currentSprite;
    }
}
