// Stand-in for the Unity engine's value types and static services (vectors, colours, input, time,
// random numbers, screen, application, player preferences, resources). Only what the game calls is here.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return ((Vector3)a - b).magnitude; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		/// <summary>
		/// Only an exactly zero vector normalizes to zero here; Unity also gives zero for
		/// magnitudes below 1e-5.
		/// </summary>
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			return toTarget.magnitude <= maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
		}
	}

	/// <summary>Kept as Euler angles; turning a vector uses the yaw (Y) alone, all the game's turns being about Y.</summary>
	public struct Quaternion
	{
		Vector3 euler;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double yaw = q.euler.y * Math.PI / 180, sin = Math.Sin(yaw), cos = Math.Cos(yaw);
			return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static readonly Color black = new Color(0, 0, 0, 1);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct LayerMask
	{
		// The project's layer list: Unity's built-in layers, then the user layers from 8 on.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };
		public int value;
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum RuntimePlatform { Android }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	/// <summary>What the host feeds for the coming frame; touches and keys are cleared after it.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly List<KeyCode> keysUp = new List<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf
	{
		/// <summary>
		/// Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which does
		/// not throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>The max is left out.</summary>
		public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
		/// <summary>The max is included.</summary>
		public static float Range(float min, float max) { return min + generator.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Application
	{
		public static RuntimePlatform platform;
		/// <summary>
		/// Quit only raises the host's flag and play goes on, unlike a Unity player, which closes.
		/// </summary>
		public static void Quit() { Host.quit = true; }
	}

	/// <summary>Kept in memory and in the file that the host names with Load, written by Save.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
					values[pair[0]] = int.Parse(pair[1]);
		}

		public static void Save()
		{
			// Nothing is written until Load has named a file, unlike Unity, which keeps
			// PlayerPrefs in its own storage without one.
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Answers what the host registered under a name; a component type asked of a GameObject answers that component.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path, Type type)
		{
			assets.TryGetValue(path, out Object asset);
			return asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : asset;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Both unload calls do nothing in this stub, unlike Unity, which frees the assets.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
		public static void UnloadUnusedAssets() { }
	}
}
