// Stand-in for the Unity player loop. Unity is the host and is not rebuilt: the host program builds the
// scene's objects, calls Load, then runs frames of 0.02 s (one FixedUpdate step each).
namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static bool loaded;
		internal static int frame;
		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool quit;
		/// <summary>What the scripts threw. Unity logs it and goes on, and so does this loop.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		internal static void Add(GameObject g) { objects.Add(g); }
		internal static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.destroyed); }

		/// <summary>Starts an empty scene: every object of the last one is destroyed, time and input start over.</summary>
		public static void Reset()
		{
			objects.ToList().ForEach(Object.DestroyImmediate);
			objects.Clear();
			touching.Clear();
			errors.Clear();
			Resources.assets.Clear();
			loaded = quit = false;
			frame = 0;
			Time.time = 0;
			Input.acceleration = Vector3.zero;
		}

		/// <summary>Takes a built object and its children out of the scene: a prefab or asset that scripts load and clone.</summary>
		public static void Asset(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform child in g.transform) Asset(child.gameObject);
		}

		/// <summary>Scene load: once the host has made every object and set its fields, Awake runs on all of them.</summary>
		public static void Load()
		{
			loaded = true;
			Behaviours().ForEach(Wake);
		}

		internal static void Wake(GameObject g)
		{
			g.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
			foreach (Transform child in g.transform) Wake(child.gameObject);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!loaded || b.awake) return;
			b.awake = true;
			b.Send("Awake");
		}

		static List<MonoBehaviour> Behaviours() { return Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
		static bool Runs(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>One frame: Start where due, FixedUpdate, triggers, Update, then coroutines. The input fed for it is then cleared.</summary>
		public static void Frame()
		{
			frame++;
			Time.time = frame * FrameTime;
			Time.deltaTime = FrameTime;
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all) if (Runs(b)) Start(b);
			foreach (MonoBehaviour b in all) if (Runs(b) && b.started) b.Send("FixedUpdate");
			Physics();
			foreach (MonoBehaviour b in all) if (Runs(b)) { Start(b); b.Send("Update"); }
			foreach (MonoBehaviour b in all)
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				foreach (Routine r in b.routines.ToArray()) if (r.Due) r.Step();
				b.routines.RemoveAll(r => r.done);
			}
			Input.touches = new Touch[0];
			Input.keysUp.Clear();
		}

		static void Start(MonoBehaviour b)
		{
			if (b.started) return;
			b.started = true;
			b.Send("Start");
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Frame();
		}

		/// <summary>The app sent to the background (true) or brought back (false).</summary>
		public static void Suspend(bool pause) { Behaviours().ForEach(b => b.Send("OnApplicationPause", pause)); }

		// OnTriggerEnter goes to every script of both objects when two enabled colliders on active objects begin to overlap.
		static void Physics()
		{
			List<SphereCollider> colliders = Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.OfType<SphereCollider>().Where(c => c.enabled).ToList();
			HashSet<Collider> live = new HashSet<Collider>(colliders);
			touching.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2));
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					float reach = a.radius + b.radius;
					if ((a.transform.position - b.transform.position).sqrMagnitude >= reach * reach) touching.Remove((a, b));
					else if (touching.Add((a, b)))
					{
						Trigger(a, b);
						Trigger(b, a);
					}
				}
		}

		static void Trigger(Collider self, Collider other)
		{
			self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnTriggerEnter", other));
		}

		internal static void Fail(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}
	}
}
