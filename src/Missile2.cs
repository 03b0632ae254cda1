using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled homing missile. A player missile blasts the enemy it reaches, or ends when that enemy is
/// gone; an enemy missile hurts the player.
/// </summary>
public class Missile2 : MonoBehaviour 
{
	[HideInInspector]public bool isEnemyMissile;
	
	public float speed = 200.0f;
	public float lifeTime = 4.0f;
	
	Transform target;
	float flightTime;
	
	/// <summary>
	/// Leaves from the parent and homes on the target. Each player missile takes one from the
	/// missile count.
	/// </summary>
	public void Hit(Transform target, Transform parent)
	{
		this.target = target;
		transform.position = parent.position;
		flightTime = 0.0f;
		
		if(!isEnemyMissile)
			GUIManager.instance.missileCount--;
	}
	
	void Update()
	{
		if(GameManager.instance.gamePaused)
			return;
		
		Behaviour aim = isEnemyMissile ? (Behaviour)target.GetComponent<JetControl>() : target.GetComponent<Enemy>();
		
		flightTime += Time.deltaTime;
		
		if(!aim || !aim.enabled || flightTime > lifeTime)
		{
			End();
			return;
		}
		
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(this.enabled && other.transform == target)
			End();
	}
	
	void End()
	{
		this.enabled = false;
		transform.localPosition = Vector3.zero;
	}
}
