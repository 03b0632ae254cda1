using UnityEngine;
using System.Collections;

/// <summary>
/// The player's plane. It steers sideways with the device's tilt within the play area while the game
/// runs, and loses health to what hits it while candetectCollision is set.
/// </summary>
public class JetControl : MonoBehaviour 
{
	public JetFighter fighter;
	
	[HideInInspector]public bool crashed = false;
	[HideInInspector]public bool candetectCollision = false;
	
	// Half the width of the play area, and the sideways speed at full tilt.
	public const float playArea = 15.0f;
	public float steerSpeed = 40.0f;
	
	Vector3 startPosition;
	
	void Awake()
	{
		startPosition = transform.position;
		GameManager.instance.OnGamePaused += OnGamePause;
	}
	
	/// <summary>
	/// CrashPlane and ReSpawnPlayer set crashed before PauseGame, so unpausing with it set brings the
	/// plane back at its start position.
	/// </summary>
	void OnGamePause(bool pause)
	{
		if(pause || !crashed)
			return;
		
		crashed = false;
		gameObject.SetActive(true);
		this.enabled = true;
		transform.position = startPosition;
	}
	
	/// <summary>
	/// Lets go of GameManager's events before the plane is destroyed.
	/// </summary>
	public void DestroyObject()
	{
		GameManager.instance.OnGamePaused -= OnGamePause;
	}
	
	void Update()
	{
		if(GameManager.instance.gamePaused)
			return;
		
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x + Input.acceleration.x * steerSpeed * Time.deltaTime, -playArea, playArea);
		transform.position = position;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(!candetectCollision)
			return;
		
		GameManager managerGame = GameManager.instance;
		Bullet bullet = other.GetComponent<Bullet>();
		Missile2 missile = other.GetComponent<Missile2>();
		
		// Enemy fire costs the plane's amount; an enemy plane flying into it takes all that is left.
		if((bullet && bullet.isEnemyBullet) || (missile && missile.isEnemyMissile))
			managerGame.health -= managerGame.reducablehealth;
		else if(other.GetComponent<Enemy>())
			managerGame.health = 0;
	}
}
