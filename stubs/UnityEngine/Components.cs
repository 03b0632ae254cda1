// Stand-in for the Unity engine's built-in components and assets: camera, GUI text and textures,
// renderer, particles, audio and trigger colliders, and the Social API. There is no renderer or sound:
// each keeps the state that the game sets, so that the host can show it.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public int cullingMask;
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
	}

	public class Skybox : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// <summary>True where the screen point lies in pixelInset while this is enabled on an active object.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && pixelInset.Contains(screenPosition);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Keeps the clip it plays: a looping one until paused or stopped, a one-shot as the last effect heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip, lastOneShot;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Social
	{
		/// <summary>The same user as the Play Games platform's.</summary>
		public static ILocalUser localUser { get { return GooglePlayGames.PlayGamesPlatform.Instance.localUser; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}
