using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A full-screen overlay of one colour. After the delay it fades away over the duration when
/// isFadeIn is set, and builds up when it is not; then onFinish runs once. A new fade replaces one
/// still running.
/// </summary>
public class Fade : MonoBehaviour 
{
	private static Fade mInstance = null;
	
	GUITexture overlay;
	
	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish = null)
	{
		if(!mInstance)
		{
			mInstance = new GameObject("Fade").AddComponent<Fade>();
			mInstance.overlay = mInstance.gameObject.AddComponent<GUITexture>();
		}
		
		mInstance.StopAllCoroutines();
		mInstance.StartCoroutine(mInstance.AlphaFade(color, isFadeIn, duration, delay, onFinish));
	}
	
	IEnumerator AlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish)
	{
		overlay.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		overlay.enabled = true;
		
		// t runs from -delay, so the overlay holds its starting alpha through the delay.
		for(float t = -delay; t < duration; t += Time.deltaTime)
		{
			color.a = Mathf.Clamp(t / duration, 0, 1);
			
			if(isFadeIn)
				color.a = 1 - color.a;
			
			overlay.color = color;
			
			yield return null;
		}
		
		overlay.enabled = !isFadeIn;
		
		if(onFinish != null)
			onFinish();
	}
}
