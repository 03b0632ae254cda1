using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled bullet. It leaves from the left or right gun of the plane that fires it and flies straight
/// on as its cache turned it: player bullets ahead, enemy bullets towards the player.
/// </summary>
public class Bullet : MonoBehaviour 
{
	[HideInInspector]public bool isRight;
	[HideInInspector]public bool isEnemyBullet;
	
	public float speed = 300.0f;
	public float range = 400.0f;
	
	// Sideways distance of each gun from the plane's centre, by JetFighter.
	static readonly float[] guns = { 1.2f, 3.0f, 2.0f, 2.5f, 1.5f };
	
	float travelled;
	
	public void Fire(Transform from, JetFighter fighter)
	{
		float gun = guns[(int)fighter];
		
		transform.position = from.position + new Vector3(isRight ? gun : -gun, 0.0f, 0.0f);
		travelled = 0.0f;
		this.enabled = true;
	}
	
	void Update()
	{
		if(GameManager.instance.gamePaused)
			return;
		
		float step = speed * Time.deltaTime;
		transform.position += transform.forward * step;
		travelled += step;
		
		if(travelled > range)
			End();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Ends on what it can hurt: the player for enemy bullets, enemies for the player's.
		bool canHurt = isEnemyBullet ? (bool)other.GetComponent<JetControl>() : (bool)other.GetComponent<Enemy>();
		
		if(this.enabled && canHurt)
			End();
	}
	
	void End()
	{
		this.enabled = false;
		transform.localPosition = Vector3.zero;
	}
}
