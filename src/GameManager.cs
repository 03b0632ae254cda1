/*
 * Runs a play session. It owns the scrolling ground, distance, score, health and lives, builds the
 * player's plane, and raises the start, stop and pause events that EnemyManager subscribes to.
 * StartGame resets state, reuses or builds the plane and raises OnGameStarted. The health setter
 * drives burning, crash, respawn and game over, and the score setter raises difficulty at fixed
 * scores and reports Play Games achievements. The component disables itself in Start until
 * StartGame enables it, so the ground only scrolls during play.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// CreatePlayer builds only Stealth, Fighter and Bomber, while EnemyManager positions effects for
/// F16A and M346 enemies.
/// </summary>
public enum JetFighter
{
	Stealth,
	Fighter,
	Bomber,
	F16A,
	M346
}

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Lazy singleton with the same lookup order as EnemyManager.instance.
	/// </summary>
	public static GameManager instance { get{ 
			if(mInstance == null){
				mInstance = FindObjectOfType(typeof(GameManager)) as GameManager;
				
				if(mInstance == null){
					mInstance = new GameObject("GameManager").AddComponent<GameManager>();
				}
			}
			
			return mInstance;
		}}
	
	[HideInInspector]public JetFighter currentFighter;
	public GUIText textDistance;
	public GUIText textScore;
	public GUIText textHealth;
	public GUIText textLife;
	
	/// <summary>
	/// Starts at 4, and the life label shows one less, so 4 is displayed as 3.
	/// </summary>
	int numberofLives = 4;
	int _health = 100;
	/// <summary>
	/// blasting makes a zero-health write start the crash only once. firing does the same for the
	/// low-health burn effect.
	/// </summary>
	bool blasting = false;
	bool firing=false;
	long _score=0;
	
	//enemy planes move speed
	int _enemySpeed=0;
	[HideInInspector]
	public int enemySpeed
	{
		get{
			return _enemySpeed;
		}
	}

	//GameMaster
	[HideInInspector]public bool gamePaused = false;
	public int distance = 0;
	public Transform platformOne;
	public Transform platformTwo;
	public float moveSpeed = 10.0f;
	
	private static GameManager mInstance = null;
	
	public event GamePauseDelegate OnGamePaused;
	
	public event GameStopDelegate OnGameStopped;
	
	public event GameStartDelegate OnGameStarted;

	
	public delegate void GamePauseDelegate(bool pause);
	public delegate void GameStopDelegate();
	public delegate void GameStartDelegate();
	
	
	int count = 0;
	
	/// <summary>
	/// Score thresholds, set in Awake to 300, 500 and 750.
	/// </summary>
	int level1Score = 0;
	int level2Score = 0;
	int level3Score =0;
	
	EnemyManager managerEnemy;
	
	public int reducablehealth = 0;
	
	[HideInInspector]public int level=0;
	
	[HideInInspector]
	public long score
	{
		set
		{
			_score = value;
			
			
			// The checks use exact equality in this order, so only a write of exactly 1000 or
			// exactly a threshold triggers anything. A score that jumps past a value never
			// triggers that value's change.
			if(_score == 1000)
			{
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
					"ACHIEVEMENT_VETERAN_ID", 200, (success) => {
					if(success)
					{
						Debug.Log("Achievement reported...");	
					}else
					{
						Debug.Log("Achievement report failed...");	
					}
				});
			}
			else if(_score == level3Score)
			{
				//move speed 95
				moveSpeed = 95.0f;
				_enemySpeed = 155;
				managerEnemy.level =3;
				level =3;
		
				GUIManager.instance.currentUI = GUIManager.MainGUI.CongratsMenu;
				
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
					"ACHIEVEMENT_LEVEL_3_ID", 200, (success) => {
					if(success)
					{
						Debug.Log("Achievement reported...");	
					}else
					{
						Debug.Log("Achievement report failed...");	
					}
				});
			}
			else if(_score == level2Score)
			{
				//move speed 80
				moveSpeed = 80.0f;
				_enemySpeed = 135;
				managerEnemy.level =2;
				level =2;
				
				GUIManager.instance.currentUI = GUIManager.MainGUI.CongratsMenu;
				
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
					"ACHIEVEMENT_LEVEL_2_ID", 200, (success) => {
					if(success)
					{
						Debug.Log("Achievement reported...");	
					}else
					{
						Debug.Log("Achievement report failed...");	
					}
				});
			}
			else if(score == level1Score)
			{
				//move speed 65
				moveSpeed = 65.0f;
				_enemySpeed = 115;
				managerEnemy.level =1;
				level =1;
				
				GUIManager.instance.currentUI = GUIManager.MainGUI.CongratsMenu;
				
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
					"ACHIEVEMENT_LEVEL_1_ID", 200, (success) => {
					if(success)
					{
						Debug.Log("Achievement reported...");	
					}else
					{
						Debug.Log("Achievement report failed...");	
					}
				});
			}
					
			textScore.text = string.Empty +_score;
		}
		get{
			return _score;
		}
	}
	
	//PlayerData
	public int health
	{
		get{
			return _health;
		}
		set{
		// Writes made while paused are dropped entirely, including resets to 100.
		if(gamePaused)
			return;
			
			_health = value;
			
			// Clamped at 0, so damage larger than the remaining health still lands on exactly 0
			// and the crash branch can run.
			if(_health <0 ) 
				_health = 0;
			
			textHealth.text = string.Empty + _health;
		
			if(_health == 0 && !blasting)
			{

				blasting = true;
				gamePaused = true;
				player.enabled = false;
				numberofLives--;
				player.gameObject.SetActive(false);
				
				managerEnemy.RestoreEffect(
					player.transform.FindChild("SmallExplosion"));
				
				EnemyManager.instance.BlastPlane(player.fighter);
				StartCoroutine(CrashPlane());
			}
			else if(!gamePaused && _health > 0 && _health < 100 && !firing  && _health < 11)
			{
				//trigger firing...
				firing=true;
				EnemyManager.instance.BurnPlane(player.fighter);
				AudioManager.instance.PlayEffect(SoundEffect.CrashAlert);
			}
		}
	}
	
	IEnumerator CrashPlane()
	{
		// Waits 0.8 seconds so the blast can play before a menu appears.
		yield return new WaitForSeconds(0.8f);
		
		// The life was already taken in the health setter. With lives left the restore menu opens;
		// otherwise a saved game-over counter is incremented and game over shows.
		if(numberofLives > 0)
		{
			player.crashed = true;
			PauseGame(true);
			player.gameObject.SetActive(false);
			managerGUI.currentUI = GUIManager.MainGUI.RestoreMenu;
		}
		else
		{
			blasting = true;
			player.crashed = true;
			PauseGame(true);
			player.gameObject.SetActive(false);

			int overCount = PlayerPrefs.GetInt("overTime");
			overCount++;
			PlayerPrefs.SetInt("overTime",overCount);
			
			managerGUI.currentUI = GUIManager.MainGUI.GameOver;
				
		}

	}

	
	JetControl player;		
	
	GUIManager managerGUI;
	
	float totalDistance = 0.0f;
	
	Vector3 groundPos1;
	Vector3 groundPos2;
	
	// Use this for initialization
	void Awake () 
	{
		// Text scales with screen height. Example: on a 1080-pixel screen three labels get size 64
		// and the health label gets 54.
		textDistance.fontSize = (int)(Screen.height * 0.06f);
		textScore.fontSize = (int)(Screen.height * 0.06f);
		textLife.fontSize = (int)(Screen.height * 0.06f);
		textHealth.fontSize = (int)(Screen.height * 0.05f);
		
		// Starting positions of both ground pieces, restored by StartGame.
		groundPos1 = platformOne.position;
		groundPos2 = platformTwo.position;
		
		currentFighter = (JetFighter)PlayerPrefs.GetInt("plane",0);

		level1Score = 300;
		level2Score = 500;
		level3Score = 750;
	}
	
	void Start()
	{
		managerEnemy = EnemyManager.instance;	
		managerGUI = GUIManager.instance;
		
		// Disabled so that FixedUpdate does not run until StartGame enables it.
		this.enabled = false;
		
		AudioManager.instance.Register();
	}
	
	public void GotMoreLives()
	{
		numberofLives = 4;
		textLife.text = string.Empty+(numberofLives-1);
	}

	public void PauseGame(bool pause)
	{
		gamePaused = pause;
		// blasting is cleared on every pause change, so a later zero-health write can crash the
		// plane again.
		blasting = false;
		
		if(OnGamePaused != null){OnGamePaused(pause);}
	}
	
	public void ReSpawnPlayer()
	{
		player.crashed = true;
		// Unpausing before the health write lets the reset to 100 through the setter.
		PauseGame(false);
		health = 100;
		textLife.text = string.Empty+(numberofLives-1);
	}

	public void StopGame()
	{
		if(OnGameStopped != null)
            {OnGameStopped();}
		
		// Subscribers run before the paused flag and enabled state are set here.
		gamePaused = true;
		this.enabled = false;
	}
	
	public void StartGame()
	{
		platformOne.position = groundPos1;
		platformTwo.position = groundPos2;
		
		// Unpaused first, as the health setter ignores writes while paused.
		gamePaused = false;
		health = 100;
		totalDistance = 0.0f;
		distance = 0;
		moveSpeed = 50f; 
		
		blasting = false;


		_enemySpeed = 95;
		// The score setter runs; 0 matches no threshold, so this only refreshes the label.
		score = 0;
		numberofLives = 4;
		
		CreatePlayer();
		
		textLife.text = string.Empty+(numberofLives-1);
		
		managerEnemy.level = 0;
		this.enabled = true;
		blasting = false;
		firing = false;
		
		// Subscribers run after CreatePlayer, so EnemyManager already holds the new player
		// transform.
		if(OnGameStarted != null)
			{OnGameStarted();}
		
		player.enabled = true;
		player.candetectCollision = true;
	}
	
	public void CreatePlayer()
	{
		
		// The saved plane choice decides whether the existing plane is reused or replaced.
		JetFighter savedFighter = (JetFighter)PlayerPrefs.GetInt("plane",0);
		Debug.Log(savedFighter + "  Fighter  current "+currentFighter);
		
		if(player && savedFighter == currentFighter)
		{
			//restore player properties from cache..
			player.enabled = true;
			player.gameObject.SetActive(true);
			health = 100;
			return;
		}
		
		JetControl oldPlane =null;
		
		// The old plane is held in oldPlane and torn down only after the new one exists.
		if(player && savedFighter != currentFighter)
		{
			player.DestroyObject();
			oldPlane = player;
			player = null;
			currentFighter = savedFighter;
			
			Debug.Log("Destroyed....");
		}
		else if(!player || savedFighter != currentFighter)
		{
			currentFighter = savedFighter;
		}
		
		//Destroy and instentiate player
		switch(currentFighter)
		{
		case JetFighter.Stealth:

			Debug.Log("Instiating...");
			player = Instantiate(Resources.Load("StealthFighter",typeof(JetControl))) as JetControl;	
			Debug.Log("Instantiated....");
			
			// The int overload gives 0, 1 or 2, one of three skins.
			int stealthSkin = Random.Range(0,3);
			switch(stealthSkin)
			{
			case 0:
				player.renderer.material = Resources.Load<Material>("StealthFighter_Diffuse");
				break;
			case 1:
				player.renderer.material = Resources.Load<Material>("StealthFighter_Diffuse2");
				break;
			case 2:
				player.renderer.material = Resources.Load<Material>("StealthFighter_Diffuse3");
				break;
			}
			
			// Set per plane: 4 for Stealth, 3 for Fighter, 2 for Bomber.
			reducablehealth = 4;
			break;
		case JetFighter.Fighter:
			player = Instantiate(Resources.Load<JetControl>("Fighter")) as JetControl;

			reducablehealth = 3;
			break;
		case JetFighter.Bomber:
			player = Instantiate(Resources.Load<JetControl>("Flyer")) as JetControl;
			
			int bomberSkin = Random.Range(0,3);
			switch(bomberSkin)
			{
			case 0:
				player.renderer.material = Resources.Load<Material>("flyer02");
				break;
			case 1:
				player.renderer.material = Resources.Load<Material>("flyer02_black");
				break;
			case 2:
				player.renderer.material = Resources.Load<Material>("flyer02_camo");
				break;
			}
			reducablehealth = 2;
			break;
		}

		player.enabled = true;
		player.gameObject.SetActive(true);
		
		health = 100;
		
		// Both managers get the new plane, so GUI, bullets and missiles act on it.
		GUIManager.instance.player = player;
		managerEnemy.player = player.transform;
		
		// After the new plane is in place, the replaced plane, its material and any unused assets
		// are unloaded.
		if(oldPlane){
		
			Material currentMaterial = oldPlane.renderer.material;
			
			Object.DestroyImmediate(oldPlane.gameObject);
			Object.DestroyImmediate(oldPlane);
			Resources.UnloadAsset(currentMaterial);
			Resources.UnloadAsset(oldPlane);
			Resources.UnloadUnusedAssets();
		}
	}

	void FixedUpdate () 
	{
		if(gamePaused)
			return;
		
		Vector3 position1 = platformOne.position;
		Vector3 position2 = platformTwo.position;
		
		float deltaTime = Time.deltaTime;
		position1.z -= moveSpeed * deltaTime;  
		position2.z -= moveSpeed * deltaTime;  
		
		// The two ground pieces leapfrog: when one passes its limit it is placed 496 units ahead
		// of the other. Example: if piece one reaches z -470 while piece two is at 26, piece one
		// jumps to 522.
		if((int)position1.z < -469)
		{
			position1.z = position2.z + 496.0f;
		}
		else if( (int)position2.z < -459)
		{
			position2.z = position1.z + 496.0f;
		}
		
		platformOne.position = position1;
		platformTwo.position = position2;
		
		// Distance grows by a fixed 10 per physics step whatever moveSpeed is. The label divides
		// by 100, so 10 steps add 1.
		totalDistance += 10f;
		
		distance = (int)(totalDistance/100.0f);
		textDistance.text = string.Empty+distance;
	}

	/// <summary>
	/// Recursively sets the active state of g and all its descendants.
	/// </summary>
	void DeactivateChildren(GameObject g, bool a)
	{
		g.SetActive(a);
		
		foreach(Transform t in g.transform)
		{
			DeactivateChildren(t.gameObject,a);
		}
	}
}
