// Stand-in for the Unity engine's objects and player loop (UnityEngine). Plain: nothing is drawn and no sound is
// played. Engine is the host's handle: it loads scenes and runs one loop step at a time, as Unity's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original) => Engine.Copy(original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Copy(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Engine.doomed.Add((obj, Time.time + t));
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Deactivating sends no OnDisable, unlike Unity. Activating sends OnEnable only to
		/// behaviours that are already awake.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.Enabled(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// In Unity, AddComponent on an active object runs Awake and OnEnable at once; here a
			// new behaviour waits for the next Engine.Step.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => GetComponent<AudioSource>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Message(gameObject, methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Engine.Message(gameObject, methodName, value, options);

		// A copy made by Instantiate starts afresh where the original keeps state of its own.
		internal virtual void Cloned() { }
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			// The setter keeps localPosition, so the world position shifts with the new parent;
			// Unity's parent setter keeps the world position instead.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Only parent positions are added here; unlike Unity, parent rotation and scale have
			// no effect.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		internal override void Cloned()
		{
			localPosition = position;
			parentTransform = null;
			children = new List<Transform>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				// Disabling sends no OnDisable here, unlike Unity.
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && this is MonoBehaviour m && m.awake && gameObject.activeInHierarchy) Engine.Send(m, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		internal List<Engine.Routine> routines = new List<Engine.Routine>();
		internal List<Engine.Routine> repeats = new List<Engine.Routine>();

		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public Coroutine StartCoroutine(string methodName, object value) => Engine.Run(this, (IEnumerator)Engine.Send(this, methodName, value));
		public void StopCoroutine(Coroutine routine) => routines.RemoveAll(r => r == routine);
		public void StopAllCoroutines() => routines.Clear();

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			repeats.Add(new Engine.Routine { name = methodName, at = Time.time + time, rate = repeatRate });

		internal override void Cloned()
		{
			awake = started = false;
			routines = new List<Engine.Routine>();
			repeats = new List<Engine.Routine>();
		}
	}

	public class Coroutine
	{
	}

	public static class Engine
	{
		internal class Routine : Coroutine
		{
			public IEnumerator it;
			public string name;
			public float at, rate;
			public int frame;
		}

		public static List<GameObject> scene = new List<GameObject>();
		internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		internal static string pendingLevel;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frame;

		public static void Reset(int seed)
		{
			scene.Clear();
			doomed.Clear();
			touching.Clear();
			pendingLevel = Application.loadedLevelName = null;
			frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Random.generator = new System.Random(seed);
			PlayerPrefs.values.Clear();
			AudioListener.volume = 1;
			Input.mousePosition = new Vector3();
			Input.down = false;
			Social.scores.Clear();
			Social.progress.Clear();
			GUI.labels.Clear();
		}

		public static void Register(string level, Action build) => levels[level] = build;

		public static void Load(string level)
		{
			foreach (GameObject g in scene.ToList()) Kill(g);
			touching.Clear();
			Application.loadedLevelName = level;
			levels[level]();
		}

		// A prefab: an object outside the running scene, for Instantiate to copy.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			scene.Remove(g);
			return g;
		}

		public static void Press() => Input.down = true;

		public static void Step(float seconds)
		{
			frame++;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> all = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all.Where(b => Live(b) && !b.awake))
			{
				b.awake = true;
				Send(b, "Awake");
				Send(b, "OnEnable");
			}
			foreach (MonoBehaviour b in all.Where(b => Live(b) && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in all) if (Live(b)) Send(b, "Update");
			foreach (MonoBehaviour b in all)
			{
				foreach (Routine r in b.routines.ToList())
					if (Live(b) && b.routines.Contains(r) && frame > r.frame && Time.time >= r.at) Advance(b, r);
				foreach (Routine r in b.repeats.ToList())
					if (Live(b) && Time.time >= r.at)
					{
						r.at += r.rate;
						Send(b, r.name);
					}
			}
			// Physics runs once per step with the frame's deltaTime, after Update and coroutines;
			// Unity steps physics at a fixed timestep before Update.
			StepPhysics();
			GUI.labels.Clear();
			foreach (MonoBehaviour b in all) if (Live(b)) Send(b, "OnGUI");
			Input.down = false;
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static bool Live(MonoBehaviour b) => b && b.gameObject && b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>
		/// No OnDisable or OnDestroy is sent, unlike Unity.
		/// </summary>
		static void Kill(Object o)
		{
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
				g.components.ForEach(c => c.destroyed = true);
				g.transform.parent = null;
				scene.Remove(g);
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		internal static void Enabled(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (b.awake && b.enabled) Send(b, "OnEnable");
			foreach (Transform c in g.transform.children.ToList()) Enabled(c.gameObject);
		}

		/// <summary>
		/// Only the object's own components are copied and its children are dropped, whereas
		/// Unity's Instantiate copies the whole hierarchy. The copy's behaviours wake on the next
		/// step, not at once as in Unity.
		/// </summary>
		internal static Object Copy(Object original)
		{
			GameObject g = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(g.name + "(Clone)") { tag = g.tag, layer = g.layer, active = g.active };
			copy.components.Clear();
			foreach (Component c in g.components)
			{
				Component n = c.Clone();
				n.gameObject = copy;
				n.Cloned();
				copy.components.Add(n);
			}
			return original is GameObject ? copy : copy.components[g.components.IndexOf((Component)original)];
		}

		// Messages are found by name, public or private, as Unity finds them; an exception is printed and play goes on.
		internal static object Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Message(GameObject g, string name, object value, SendMessageOptions options)
		{
			List<MonoBehaviour> receivers = g.components.OfType<MonoBehaviour>().Where(b => Method(b.GetType(), name) != null).ToList();
			receivers.ForEach(b => Send(b, name, value));
			if (receivers.Count == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + name + " has no receiver on " + g.name);
		}

		internal static Routine Run(MonoBehaviour b, IEnumerator it)
		{
			Routine r = new Routine { it = it };
			b.routines.Add(r);
			Advance(b, r);
			return r;
		}

		static void Advance(MonoBehaviour b, Routine r)
		{
			try
			{
				if (r.it.MoveNext())
				{
					r.at = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
					r.frame = frame;
					return;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			b.routines.Remove(r);
		}

		internal static List<Collider> Colliders() =>
			scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

		// Rigidbodies move by their velocity and fall when useGravity; two colliders that begin to overlap, one of
		// them at least with a Rigidbody, each tell their behaviours OnTriggerEnter with the other.
		static void StepPhysics()
		{
			foreach (Rigidbody r in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
			{
				if (r.useGravity) r.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> cs = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if ((!a.rigidbody && !b.rigidbody) || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
					foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", a);
				}
			// Pairs that stop overlapping simply drop out of the set; no OnTriggerExit is sent,
			// unlike Unity.
			touching = now;
		}
	}
}
