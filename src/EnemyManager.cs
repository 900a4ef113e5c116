/*
 * Keeps one persistent EnemyManager that maps the enemy type stored in killedBy to the sprite
 * assigned for it in the inspector. Awake keeps the first instance, destroys later duplicates and
 * marks the object to survive scene loads. This lets a value written to killedBy outlast a scene
 * change until GetKilledBySprite reads it.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {

	public static EnemyManager Instance = null;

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

	/// <summary>
	/// Defaults to MSWorm, so GetKilledBySprite returns the worm sprite if nothing has set it.
	/// </summary>
	public EnemyType killedBy = EnemyType.MSWorm;

	void Awake(){
		// The first instance is kept; any later manager destroys its own GameObject.
		if (Instance == null)
		{	
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);    
		}
		
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Unity serializes enum fields as their integer values, so inserting or reordering members
	/// shifts any values already saved in scenes or prefabs.
	/// </summary>
	public enum EnemyType{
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
		HSPig,


	}

	/// <summary>
	/// Returns null for Undefined, MSGhostHumanSpecial and HSPig, which have no case here, and for
	/// any case whose sprite field was left unassigned.
	/// </summary>
	public Sprite GetKilledBySprite(){

		Sprite sprite = null;

		// The lookup is a switch, so a new EnemyType needs both a new sprite field and a case here
		// before it gets an image.
		switch(killedBy){
			case EnemyType.MSWorm:
				sprite = MSEnemyWorm;
				break;

			case EnemyType.MSOctopus:
				sprite = MSEnemyOctopus;
				break;

			case EnemyType.MSSkulls:
				sprite = MSEnemySkulls;
				break;

			case EnemyType.MSGhostHuman:
				sprite = MSEnemyGhostHuman; 
				break;

			case EnemyType.MSBossOne:
				sprite = MSEnemyBossOne;
				break;

			case EnemyType.MSAlienGround:
				sprite = MSEnemyAlienGround;
				break;

			case EnemyType.MSBossTwo:
				sprite = MSEnemyBossTwoAlien;
				break;

			case EnemyType.MSRobot:
				sprite = MSEnemyRobot;
				break;

			case EnemyType.MSVertebralSkull:
				sprite = MSEnemyVertebralSkull;
				break;

			case EnemyType.MSTrapSpike:
				sprite = MSObstacleTrapSpike;
				break;

			case EnemyType.GEGranadeLauncherExplosion:
				sprite = GranadeLauncherExplosion;
				break;

			case EnemyType.GBEnemyTurtle:
				sprite = GBEnemyTurtle;
				break;

			case EnemyType.GBEnemyMiniDragon:
				sprite = GBEnemyMiniDragon;
				break;

			case EnemyType.GBGhostForest:
				sprite = GBEnemyGhostForest;
				break;

			case EnemyType.MSDogBeast:
				sprite = MSEnemyDogBeast;
				break;

			case EnemyType.GBBossOne:
				sprite = GBEnemyBossOne;
				break;

			case EnemyType.GBSpiderFly:
				sprite = GBEnemySpiderFly;
				break;

			case EnemyType.GBAngel:
				sprite = GBEnemyAngel;
				break;

			case EnemyType.GBFish:
				sprite = GBEnemyFish;
				break;

			case EnemyType.GBYellowCube:
				sprite = GBEnemyYellowCube;
				break;

			case EnemyType.GBRedCube:
				sprite = GBEnemyRedCube;
				break;

			case EnemyType.GBMiniDragon:
				sprite = GBEnemyMiniDragon;
				break;
		}


		return sprite;
	}
}
