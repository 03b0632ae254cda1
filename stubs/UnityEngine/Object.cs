// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour). Unity is the host and is not rebuilt: only what the game's scripts call is here.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object FindObjectOfType(Type type)
		{
			return Host.Scene().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.Scene().SelectMany(g => g.components).OfType<T>().ToArray();
		}

		/// <summary>Clones a GameObject, or a component's GameObject and answers the clone's component, and wakes the clone.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Clone(source, null);
			Host.Wake(clone);
			return original is Component c ? clone.components[source.components.IndexOf(c)] : clone;
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			// The root clone takes the source's local position as its world position, so a child
			// cloned this way can land elsewhere, unlike Unity, which keeps the original's world
			// position.
			GameObject clone = new GameObject(source.name + (parent ? "" : "(Clone)"), source.transform.localPosition);
			clone.active = source.active;
			clone.layer = source.layer;
			clone.transform.rotation = source.transform.rotation;
			clone.transform.parentTransform = parent;
			if (parent) parent.children.Add(clone.transform);
			foreach (Component c in source.components.Skip(1))
				clone.components.Add(c.CloneTo(clone));
			foreach (Transform child in source.transform)
				Clone(child.gameObject, clone.transform);
			return clone;
		}

		public static void DestroyImmediate(Object o)
		{
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform) DestroyImmediate(child.gameObject);
				if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
				g.components.ForEach(c => c.destroyed = true);
			}
			o.destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) : this(name, Vector3.zero) { }
		internal GameObject(string name, Vector3 position)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this, localPosition = position });
			Host.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b) Host.Wake(b);
			return c;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual Component CloneTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation;
		/// <summary>
		/// localRotation is the same field as rotation in this stub, whatever the parent; in Unity
		/// it is relative to the parent's rotation.
		/// </summary>
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 position
		{
			// World position is the parent's position plus the local offset, ignoring the parent's
			// rotation, unlike Unity, which turns the offset by it.
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform FindChild(string childName) { return children.FirstOrDefault(t => t.name == childName); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		internal List<Routine> routines = new List<Routine>();

		internal override Component CloneTo(GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)base.CloneTo(owner);
			b.awake = b.started = false;
			b.routines = new List<Routine>();
			return b;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Looked up once a script type and name, since messages go out every frame.
		MethodInfo Method(string methodName)
		{
			if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
				methods[(GetType(), methodName)] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		/// <summary>Calls a message method such as Update or OnTriggerEnter if this script has one, and logs what it throws, as Unity does.</summary>
		internal void Send(string message, params object[] args)
		{
			MethodInfo method = Method(message);
			if (method == null) return;
			try { method.Invoke(this, args); }
			catch (TargetInvocationException e) { Host.Fail(e.InnerException); }
		}

		public void StartCoroutine(string methodName)
		{
			Run(new Routine { body = (IEnumerator)Method(methodName).Invoke(this, null), name = methodName });
		}

		// As in Unity, StopCoroutine(name) stops only the coroutines started by that name, not those started from an enumerator.
		public void StartCoroutine(IEnumerator routine)
		{
			Run(new Routine { body = routine });
		}

		void Run(Routine routine)
		{
			routines.Add(routine);
			routine.Step();
		}

		public void StopCoroutine(string methodName) { routines.ForEach(r => r.done |= r.name == methodName); }
		public void StopAllCoroutines() { routines.ForEach(r => r.done = true); }
	}

	internal class Routine
	{
		public IEnumerator body;
		public string name;
		public bool done;
		float wake;
		int frame;

		public bool Due { get { return !done && Host.frame > frame && Time.time >= wake - 0.0001f; } }

		public void Step()
		{
			try { if (!body.MoveNext()) done = true; }
			catch (Exception e) { done = true; Host.Fail(e); }
			frame = Host.frame;
			wake = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }
}
