using UnityEngine;
using System.Collections;

/// <summary>
/// An enemy plane from EnemyManager's caches; enabled means in flight. It comes from ahead of the
/// player towards it, firing on its way, and takes four player bullets or one player missile.
/// </summary>
public class Enemy : MonoBehaviour 
{
	public JetFighter fighter;
	
	[HideInInspector]public Transform blastEffect;
	
	public int strength = 4;
	public float spawnDistance = 350.0f;
	public float fireDistance = 250.0f;
	public float fireInterval = 1.2f;
	// Once this far behind the player, it has passed.
	public float passDistance = 20.0f;
	
	int hits;
	float nextFireTime;
	bool missileLaunched;
	Vector3 velocity;
	
	void Awake()
	{
		// A stopped game leaves none in flight.
		GameManager.instance.OnGameStopped += Stop;
	}
	
	/// <summary>
	/// Puts it ahead of the player at a random place across the play area and sends it towards the
	/// player at the level's enemy speed.
	/// </summary>
	public void Spawn()
	{
		Vector3 target = EnemyManager.instance.player.position;
		
		transform.position = target + new Vector3(Random.Range(-JetControl.playArea, JetControl.playArea), 0.0f, spawnDistance);
		velocity = (target - transform.position).normalized * GameManager.instance.enemySpeed;
		
		hits = 0;
		nextFireTime = 0.0f;
		missileLaunched = false;
	}
	
	/// <summary>
	/// Takes it out of play: disabled, back to its cache, its burn effect handed back.
	/// </summary>
	public void Stop()
	{
		this.enabled = false;
		transform.localPosition = Vector3.zero;
		
		EnemyManager.instance.RestoreEffect(blastEffect);
		blastEffect = null;
	}
	
	void Update()
	{
		if(GameManager.instance.gamePaused)
			return;
		
		transform.position += velocity * Time.deltaTime;
		
		float ahead = transform.position.z - EnemyManager.instance.player.position.z;
		
		if(ahead < -passDistance)
		{
			// Passed the player: no points.
			Stop();
		}
		else if(ahead < fireDistance && Time.time >= nextFireTime)
		{
			nextFireTime = Time.time + fireInterval;
			
			EnemyManager.instance.FireBulletAtPos(transform, fighter);
			
			// The M346 also launches one missile on its way.
			if(fighter == JetFighter.M346 && !missileLaunched)
			{
				missileLaunched = true;
				EnemyManager.instance.LaunchMissile(transform);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(!this.enabled)
			return;
		
		Bullet bullet = other.GetComponent<Bullet>();
		Missile2 missile = other.GetComponent<Missile2>();
		JetControl jet = other.GetComponent<JetControl>();
		
		if(jet && jet.candetectCollision)
		{
			// Flying into the player, it blasts too, for no points.
			EnemyManager.instance.BlastPlane(this);
			return;
		}
		else if(missile && !missile.isEnemyMissile)
		{
			hits = strength;
		}
		else if(bullet && !bullet.isEnemyBullet)
		{
			hits++;
			
			// Hurt, it burns.
			if(hits < strength && !blastEffect)
				EnemyManager.instance.BurnPlane(this);
		}
		else
			return;
		
		if(hits >= strength)
		{
			// BlastPlane stops it, so it scores once.
			EnemyManager.instance.BlastPlane(this);
			GameManager.instance.score += 10;
		}
	}
}
