using UnityEngine;
using System.Collections;

/// <summary>
/// Disabled in the scene until GUIManager enables it on entering the game. It fades its texture in,
/// then sets play going: a new game from the plane select, or, with changingPlane set, the paused game
/// with its new plane. Either way the flying music starts and it disables itself.
/// </summary>
public class FadeTexture : MonoBehaviour 
{
	[HideInInspector]public bool changingPlane;
	public float duration = 1.0f;
	
	float alpha = 0.0f;
	
	void Update()
	{
		GUITexture image = GetComponent<GUITexture>();
		
		alpha += Time.deltaTime / duration;
		
		Color color = image.color;
		color.a = Mathf.Clamp(alpha, 0, 1);
		image.color = color;
		image.enabled = alpha < 1;
		
		if(alpha < 1)
			return;
		
		alpha = 0.0f;
		this.enabled = false;
		
		if(changingPlane)
		{
			changingPlane = false;
			GameManager.instance.PauseGame(false);
		}
		else
		{
			// Nothing else starts the first game.
			GameManager.instance.StartGame();
		}
		
		AudioManager.instance.PlayBackgroundMusic(Sound.JetFLying);
	}
}
