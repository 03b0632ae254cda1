using UnityEngine;
using System.Collections;

/// <summary>
/// The main menu's animated character. GUIManager enables it on the main menu only; while enabled,
/// it bobs its object up and down.
/// </summary>
public class CharacterAnimator : MonoBehaviour 
{
	public float height = 0.1f;
	public float speed = 2.0f;
	
	Vector3 restPosition;
	
	void Start()
	{
		restPosition = transform.localPosition;
	}
	
	void Update()
	{
		transform.localPosition = restPosition + new Vector3(0.0f, Mathf.Sin(Time.time * speed) * height, 0.0f);
	}
}
