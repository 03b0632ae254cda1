/*
 * Pools and recycles the game's combat objects: bullets, missiles, enemy planes, fire particles
 * and explosion blasts. Start builds the pools once and collects the particle children. It also
 * subscribes to GameManager's start, stop and pause events, which switch the self-restarting
 * SpawnEnemy coroutine on and off. Each pool is a fixed array walked round-robin by its own index,
 * so a request reuses the oldest object instead of allocating. The player Transform must be
 * assigned, which GameManager.CreatePlayer does, before any firing, missile or burn call that uses
 * it.
 */
using System.Collections;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class EnemyManager : MonoBehaviour 
{
	/// <summary>
	/// Lazy singleton: returns the cached instance, else one found in the scene, else a new
	/// GameObject with this component added. A newly created one starts with all its Inspector
	/// fields unassigned.
	/// </summary>
	public static EnemyManager instance { get{ 
			if(mInstance == null){
				mInstance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;

				if(mInstance == null){
					mInstance = new GameObject("EnemyManager").AddComponent<EnemyManager>();
				}
			}
			
			return mInstance;
		}}
	
	private static EnemyManager mInstance = null;

	public Transform prefabBullet;
	public Transform prefabMissile;
	public Transform prefabEnemy;
	public Transform prefabEnemy02;
	public Transform cacheEnemy;
	public Transform cacheBulletPlayer;
	public Transform cacheBulletEnemy;
	public Transform cacheMissile;
	public Transform particleCache;
	
	[HideInInspector]public Transform player;
	
	/// <summary>
	/// Pool arrays. Their lengths, fixed in CreateCache, set how many objects of each kind can be
	/// live before the oldest one is reused.
	/// </summary>
	Enemy[] listEnemy;
	Enemy[] listEnemy02;
	Bullet[] listBulletPlayer;
	Bullet[] listBulletEnemy;
	Missile2[] listMissilePlayer;
	Missile2[] listMissileEnemy;
	/// <summary>
	/// Unlike the other pools, this one is filled in the Inspector; both BlastPlane overloads cycle
	/// through it.
	/// </summary>
	public ParticleSystem[] listBlast;
	GameObject[] listParts;
	GameObject[] enemies;
	
	/// <summary>
	/// Round-robin cursors, one per pool. Each points at the next slot to hand out and wraps to 0
	/// when it reaches the array length.
	/// </summary>
	int indexEnemy = 0;
	int indexBulletEnemy = 0;
	int indexBulletPlayer = 0;
	int indexMissilePlayer = 0;
	int indexParticle = 0;
	int indexBlast = 0;
	int indexEnemy02 = 0;
	int indexMissileEnemy = 0;
	[HideInInspector]public bool gamePaused = true;
	/// <summary>
	/// Stays 0 until Start resolves the "Player" layer; OnApplicationPause checks for a value above
	/// 0 before re-authenticating.
	/// </summary>
	int layerPlayer = 0;
	[HideInInspector]public int level = 0;
	
	
	// Use this for initialization
	void Start ()
	{
		int index = 0;
		layerPlayer = LayerMask.NameToLayer("Player");
		
		// CreateCache must come after layerPlayer is set, because it stamps that layer onto player
		// bullets and missiles.
		CreateCache();
			
		// Every direct child of particleCache becomes a reusable fire effect for BurnPlane, and
		// RestoreEffect puts them back here.
		listParts = new GameObject[particleCache.childCount];
		
		foreach(Transform g in particleCache){
			listParts[index++] = g.gameObject;
		}
			
		Debug.Log("Cache Created...");
		
		AdColonyManager.instance.started = true;
		
		// These handlers drive the spawn coroutine and the pool resets below.
		GameManager.instance.OnGamePaused += OnGamePause;
		GameManager.instance.OnGameStopped += OnGameStopped;
		GameManager.instance.OnGameStarted += OnGameStarted;
		AuthenticateUser();
	}
	
	void OnApplicationPause(bool pause)
	{
		// Authentication is repeated only when the app resumes, not when it pauses.
		if(!pause)
		{
			if(layerPlayer > 0)
				AuthenticateUser();
		}
	}
	
	void AuthenticateUser()
	{
		// The sign-in is asynchronous: the callback runs later with the result and only logs it,
		// and nothing here waits for it.
		PlayGamesPlatform.Instance.localUser.Authenticate((success) => {
			if (success) {
				Debug.Log("Authentication successful");
				string userInfo = "Username: " + PlayGamesPlatform.Instance.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
						"\nIsUnderage: " + PlayGamesPlatform.Instance.localUser.underage;
				Debug.Log(userInfo);
			}
			else {
				Debug.Log("Authentication failed");
			}
		});
	}

	void CreateCache()
	{
		//Player Bullet 
		listBulletPlayer = new Bullet[30];
		// 30 player bullets. SpawnBullet uses two per shot, so 15 volleys can be out before the
		// first pair is reused.
		for(int i=0; i<30; i++)
		{
			Transform bullet = Instantiate(prefabBullet) as Transform;
			bullet.parent = cacheBulletPlayer ;
			bullet.localPosition = Vector3.zero;
			bullet.gameObject.layer = layerPlayer;
			listBulletPlayer[i] = bullet.GetComponent<Bullet>(); 
		}
		
		//Enemy Bullet
		listBulletEnemy = new Bullet[60];
		for(int i=0; i<60; i++)
		{
			Transform bullet = Instantiate(prefabBullet) as Transform;
			// Enemy bullets use the same prefab but are turned 180 degrees about Y so they face
			// the other way, and they are flagged as enemy bullets.
			bullet.rotation = Quaternion.Euler(0.0f,180.0f,0.0f);
			bullet.parent = cacheBulletEnemy;
			bullet.localPosition = Vector3.zero;
			Bullet bulletEn = bullet.GetComponent<Bullet>();
			bulletEn.isEnemyBullet = true;
			listBulletEnemy[i] = bulletEn;
		}
		
		//Enemy Plane
		listEnemy = new Enemy[8];
		// 8 standard enemies and 6 of the second type share the cacheEnemy parent, and SpawnEnemy
		// draws from each list separately.
		for(int i=0;i<8; i++)
		{
			Transform enemyTrans = Instantiate(prefabEnemy) as Transform;
			enemyTrans.parent = cacheEnemy;
			listEnemy[i] = enemyTrans.GetComponent<Enemy>();
		}
		
		//Enemy02 plane
		listEnemy02 = new Enemy[6];
		for(int i=0;i<6;i++)
		{
			Transform enemyTrans = Instantiate(prefabEnemy02) as Transform;
			enemyTrans.parent = cacheEnemy;
			listEnemy02[i] = enemyTrans.GetComponent<Enemy>();
		}
		
		//listMissile
		listMissilePlayer = new Missile2[4];
		for(int i=0;i<4;i++)
		{
			Transform missile = Instantiate(prefabMissile) as Transform;
			missile.parent = cacheMissile;
			missile.localPosition = Vector3.zero;
			Missile2 misl = missile.GetComponent<Missile2>();
			// Only player missiles get the player layer. Enemy missiles keep the prefab's layer
			// and are flagged instead.
			misl.gameObject.layer = layerPlayer;
			listMissilePlayer[i] = misl;
		}
		
		Debug.Log("Enemy missile...");
		
		listMissileEnemy = new Missile2[6];
		for(int i=0;i<6;i++)
		{
			Transform missile = Instantiate(prefabMissile) as Transform;
			missile.parent = cacheMissile;
			missile.localPosition = Vector3.zero;
			missile.localRotation = Quaternion.Euler(0.0f,-90.0f,0.0f);
			
			Missile2 misl = missile.GetComponent<Missile2>();
			misl.isEnemyMissile = true;
			listMissileEnemy[i] = misl;
		}
		
		Debug.Log("Enemy missile...2");
	}
	
	void OnGameStarted()
	{
		gamePaused = false;
		// The coroutine is started by name so that StopCoroutine with the same string can end it.
		StartCoroutine("SpawnEnemy");
	}
	
	void OnGameStopped()
	{
		//Reset Cache
		indexBulletPlayer = 0;
		indexBulletEnemy = 0;
		indexEnemy = 0;
		indexMissilePlayer = 0;
		indexParticle = 0;
		gamePaused = true;
		indexBlast = 0;
		StopCoroutine("SpawnEnemy");
		
		//Disable children
		foreach(GameObject g in listParts)
		{
			g.SetActive(false);
		}
		
		//Disable blasts
		foreach(ParticleSystem blast in listBlast)
		{
			blast.gameObject.SetActive(false);
		}
	}
	
	void OnGamePause(bool pause)
	{
		// Repeated requests for the current state are ignored, so a second unpause does not start
		// a second spawn chain.
		if(pause == gamePaused)
			return;
		
		gamePaused = pause;
		if(gamePaused)
		{
			//stop coroutine
			StopCoroutine("SpawnEnemy");
		}
		else
		{
			StartCoroutine("SpawnEnemy");
		}
	}
	
	public void SpawnBullet()
	{
		int bCount = listBulletPlayer.Length;
		// Each call fires a left and a right bullet, with a wrap check before each read. Example:
		// at index 29 the left bullet is slot 29, the index becomes 30 and wraps to 0, and the
		// right bullet is slot 0.
		if(indexBulletPlayer == bCount)
		{
			indexBulletPlayer = 0;
		}
		
		Bullet bullet = listBulletPlayer[indexBulletPlayer++];
		bullet.isRight = false;
		bullet.Fire(player,JetFighter.Stealth);
		
		if(indexBulletPlayer == bCount)
		{
			indexBulletPlayer = 0;
		}

		bullet = listBulletPlayer[indexBulletPlayer++];
		bullet.isRight = true;
		bullet.Fire(player,JetFighter.Stealth);
	}
	
	//Fire bullet at target position
	public void FireBulletAtPos(Transform eTrans, JetFighter fighter)
	{
		// The same left-right pair logic as SpawnBullet, applied to the 60 enemy bullets and fired
		// from the given enemy transform.
		int bCount = listBulletEnemy.Length;
		if(indexBulletEnemy == bCount)
		{
			indexBulletEnemy = 0;
		}
		
		Bullet bullet = listBulletEnemy[indexBulletEnemy++];
		bullet.isRight = false;
		bullet.Fire(eTrans,fighter);
		
		if(indexBulletEnemy == bCount)
		{
			indexBulletEnemy =0;		
		}

		bullet = listBulletEnemy[indexBulletEnemy++];
		bullet.isRight = true;
		bullet.Fire(eTrans,fighter);
	}
	
	public void BurnPlane(Enemy burningPlane)
	{
		// The particle taken may still be burning on another plane; it is simply moved onto this
		// one.
		if(indexParticle == listParts.Length)
		{
			indexParticle =0;
		}
		
		GameObject part = listParts[indexParticle++];
		
		if(!part.activeSelf)
		{
			part.SetActive(true);
		}
		
		Transform partTrans = part.transform;
		partTrans.parent = burningPlane.transform;
		burningPlane.blastEffect = partTrans;
		
		// Only F16A and M346 get an offset. Any other type leaves the particle at whatever local
		// position it already had under its new parent.
		switch(burningPlane.fighter)
		{
		case JetFighter.F16A:
			partTrans.localPosition = new Vector3(2.0f,2.0f,0.0f);
			break;
		case JetFighter.M346:
			partTrans.localPosition = new Vector3(0.0f,0.25f,-1.2f);
			break;
		}
	}
	
	//Player's plane
	public void BurnPlane(JetFighter fighter)
	{
		// Draws from the same particle pool as the enemy overload, but attaches the effect to the
		// player with an offset for each player plane type.
		if(indexParticle == listParts.Length)
		{
			indexParticle =0;
		}
		
		GameObject part = listParts[indexParticle++];
		
		if(!part.activeSelf)
		{
			part.SetActive(true);
		}
		
		Transform partTrans = part.transform;
		partTrans.parent = player;
		
		switch(fighter)
		{
		case JetFighter.Bomber:
			partTrans.localPosition = new Vector3(0.0f,0.7f,1.74f);
			break;
		case JetFighter.Fighter:
			partTrans.localPosition = new Vector3(0.0f,0.7f,25.0f);
			break;
		case JetFighter.Stealth:
			partTrans.localPosition = new Vector3(0.0f,0.25f,-1.2f);
			break;
		}
	}
	
	public void LaunchMissile()
	{
		// Finds the nearest enabled enemy across both pools by squared distance, truncated to int.
		// An enemy 150000 or more squared units away (about 387 units) is never chosen.
		int sqrDistance;
		Vector3 position = player.position;
		Vector3 target = Vector3.zero;
		
		Transform targetTrans = null ;
		int minDis = 150000;
		
		
		foreach(Enemy e in listEnemy)
		{
			if(!e.enabled)
				continue;
			
			Transform t = e.transform;
			
			target = t.position;
			
			sqrDistance = (int)(target - position).sqrMagnitude;
			
			if(sqrDistance < minDis)
			{
				minDis = sqrDistance;
				targetTrans = t;
			}
		}
		
		foreach(Enemy e in listEnemy02)
		{
			if(!e.enabled)
				continue;
			
			Transform t = e.transform;
			
			target = t.position;
			
			sqrDistance = (int)(target - position).sqrMagnitude;
			
			if(sqrDistance < minDis)
			{
				minDis = sqrDistance;
				targetTrans = t;
			}
		}
		
		// With a target, the next pooled player missile is fired and the time is recorded for the
		// GUI. With no target, that time is set to 0.
		if(targetTrans)
		{
			int bCount = listMissilePlayer.Length;
			if(indexMissilePlayer == bCount)
			{
				indexMissilePlayer = 0;
			}
			
			Missile2 miss = listMissilePlayer[indexMissilePlayer++];
			miss.enabled = true;
			miss.Hit(targetTrans, player);
			
			GUIManager.instance.lastMissileFireTime = Time.time;
		}
		else
		{
			GUIManager.instance.lastMissileFireTime = 0.0f;
		}
	}
	
	public void LaunchMissile(Transform parentEnemy)
	{
		// Enemy missiles always home on the player and are launched from the given enemy; the
		// 6-slot pool wraps like the others.
		if(indexMissileEnemy == listMissileEnemy.Length)
		{
			indexMissileEnemy = 0;
		}
		
	
		Missile2 miss = listMissileEnemy[indexMissileEnemy++];
		miss.enabled = true;
		miss.Hit(player,parentEnemy);
	}
	
	public void BlastPlane(Enemy blastingPlane)
	{

		if(indexBlast == listBlast.Length)
		{
			indexBlast = 0;
		}
		
		ParticleSystem blast = listBlast[indexBlast++];
		
		// A blast that is still playing is stopped first, so Play restarts it from the beginning
		// at the new position.
		if(blast.isPlaying)
		{
			blast.Stop();
		}
		
		AudioManager.instance.PlayEffect(SoundEffect.Explosion);
		
		Transform blastTrans = blast.transform;
		Vector3 position = blastingPlane.transform.position;
		
		// The offset depends on the enemy type; any other type explodes exactly at the plane's
		// position.
		switch(blastingPlane.fighter)
		{
		case JetFighter.F16A:
			position.y++;
			position.z-=6.0f;
			break;
		case JetFighter.M346:
			position.y++;
			position.z-=8.0f;
			break;
		}
		
		blastTrans.position = position;
		
		blast.gameObject.SetActive(true);
		
		blast.Play();
		// The coroutine stops the enemy now and hides this blast one second later.
		StartCoroutine(RestoreBlastEffect(blast,blastingPlane));
	}
	
	public void BlastPlane(JetFighter fighter)
	{
		if(indexBlast == listBlast.Length)
		{
			indexBlast = 0;
		}
		
		// No coroutine hides the player blast; it stays active until OnGameStopped disables all
		// blasts.
		AudioManager.instance.ExplodePlane();
		
		ParticleSystem blast = listBlast[indexBlast++];
		
		if(blast.isPlaying)
		{
			blast.Stop();
		}
		
		Transform blastTrans = blast.transform;
		Vector3 position = player.position;
		
		switch(fighter)
		{
		case JetFighter.Bomber:
			position.z-=5.0f;
			break;
		case JetFighter.Fighter:
			position.z-=14.5f;
			break;
		case JetFighter.Stealth:
			position.z-=3.9f;
			break;
		}
		
		blastTrans.position = position;
		
		blast.gameObject.SetActive(true);
		
		blast.Play();

	}
	
	IEnumerator RestoreBlastEffect(ParticleSystem blast, Enemy enemy)
	{
		enemy.Stop();
		yield return new WaitForSeconds(1.0f);
		// The blast is moved to z 600 before it is deactivated.
		blast.transform.position = new Vector3(0.0f,0.0f,600.0f);
		blast.gameObject.SetActive(false);
	}
	
	public void RestoreEffect(Transform effect)
	{
		// A missing effect is ignored. Otherwise it goes back under particleCache at the origin,
		// inactive and ready for BurnPlane.
		if(!effect)
			return;
		
		effect.parent = particleCache;
		effect.localPosition = Vector3.zero;
		effect.gameObject.SetActive(false);
	}
	
	IEnumerator SpawnEnemy()
	{
		// Spawns one enemy, waits, then starts a fresh copy of itself by name. StopCoroutine by
		// that name ends the chain, as does the gamePaused check at entry.
		if(!gamePaused)
		{
		
		Enemy currentEnemy = null;
		
		// The int overload excludes the maximum, so num is 0 to 3: about one spawn in four uses
		// the second enemy type and three in four use the standard one.
		int num = Random.Range(0,4);

		if(num == 0)
		{
			if(indexEnemy02 == listEnemy02.Length)
				indexEnemy02 = 0;
			
			currentEnemy = listEnemy02[indexEnemy02++];
		}
		else
		{
			if(indexEnemy == listEnemy.Length)
				indexEnemy = 0;
			
			currentEnemy = listEnemy[indexEnemy++];
		}
		
		currentEnemy.enabled = true;
		currentEnemy.Spawn();
		
		// The int overload again: level 0 waits 4 or 5 seconds, level 1 waits 3 or 4, level 2
		// always waits 2, and level 3 waits 1 or 2. Any other level keeps the default of 4.
		float nextInterval=4.0f;
			
		switch(level)
		{
		case 0:
			nextInterval = Random.Range(4,6);
			break;
		case 1:
			nextInterval = Random.Range(3,5);
			break;
		case 2:	
			nextInterval = Random.Range(2,3);
			break;
		case 3:
			nextInterval = Random.Range(1,3);
			break;
		}
			
		yield return new WaitForSeconds(nextInterval);
			
		StartCoroutine("SpawnEnemy");
		}
	}
}
