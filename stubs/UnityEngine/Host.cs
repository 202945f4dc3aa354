// A stand-in for the Unity engine, not Unity itself: the player loop that a host (example/, tests/) drives,
// and the engine's static services that the scripts in src/ call: Input, Time, Screen, Application, Physics,
// PlayerPrefs and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public Behaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		// The build order: each scene's name and the builder that returns its objects.
		static (string name, Func<IEnumerable<GameObject>> build)[] buildOrder;
		public static string scene;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<Draw> draws = new List<Draw>();
		public static readonly List<string> sounds = new List<string>();
		public static bool quit;

		internal static Vector2 cursor;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseUp;
		internal static int pendingLevel = -1;
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<EventType> events = new List<EventType>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Starts the player anew: PlayerPrefs from their file, then scene 0 of the build order.
		public static void Start(string prefsFile, params (string, Func<IEnumerable<GameObject>>)[] scenes)
		{
			PlayerPrefs.Load(prefsFile);
			buildOrder = scenes;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			sounds.Clear();
			held.Clear();
			quit = false;
			Load(0);
		}

		internal static int IndexOf(string name) => Array.FindIndex(buildOrder, s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));

		static void Load(int index)
		{
			foreach (GameObject o in objects) Gone(o);
			objects.Clear();
			routines.Clear();
			Physics.touching.Clear();
			doomed.Clear();
			pendingLevel = -1;
			scene = buildOrder[index].name;
			List<GameObject> loaded = buildOrder[index].build().ToList();
			objects.AddRange(loaded);
			Wake(loaded);
		}

		// Awake, then Main (UnityScript's top-level code), on each behaviour.
		static void Wake(List<GameObject> woken)
		{
			foreach (string message in new[] { "Awake", "Main" })
				foreach (Behaviour b in woken.SelectMany(o => o.components).OfType<Behaviour>()) Call(b, message);
		}

		internal static void Add(GameObject clone)
		{
			objects.Add(clone);
			Wake(new List<GameObject> { clone });
		}

		static void Gone(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
		}

		public static void Move(float x, float y) => cursor = new Vector2(x, y);

		public static void Press(KeyCode key)
		{
			held.Add(key);
			pressed.Add(key);
		}

		public static void Release(KeyCode key) => held.Remove(key);

		public static void PressMouse()
		{
			mouseDown = true;
			events.Add(EventType.MouseDown);
		}

		public static void ReleaseMouse()
		{
			mouseUp = true;
			events.Add(EventType.MouseUp);
		}

		// One frame of the given length in seconds: a pending scene load, Start, physics, Update, the
		// coroutines, LateUpdate, an OnGUI pass for each mouse event and one to repaint, then the destroys.
		public static void Frame(float seconds = 1 / 60f)
		{
			if (pendingLevel >= 0) Load(pendingLevel);
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			foreach (Behaviour b in All<Behaviour>().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			Physics.Step();
			Each("Update");
			foreach (Routine r in routines.ToList())
				if (r.owner == null) routines.Remove(r);
				else if (Time.time >= r.resumeAt) Resume(r);
			Each("LateUpdate");
			foreach (EventType type in events.Append(EventType.Repaint).ToList())
			{
				if (type == EventType.Repaint) draws.Clear();
				Event.current = new Event { type = type };
				foreach (Behaviour b in All<Behaviour>().Where(b => b.started))
				{
					GUI.offset = new Vector2();
					GUI.changed = false;
					GUI.groups.Clear();
					Call(b, "OnGUI");
				}
			}
			events.Clear();
			pressed.Clear();
			mouseDown = mouseUp = false;
			foreach (Object o in doomed)
				if (o is GameObject go) Gone(go);
				else o.destroyed = true;
			doomed.Clear();
			objects.RemoveAll(o => o.destroyed);
		}

		// The components of a type on the scene's live objects.
		internal static List<T> All<T>() => objects.Where(o => o != null).SelectMany(o => o.components).OfType<T>().ToList();

		static void Each(string message)
		{
			foreach (Behaviour b in All<Behaviour>().Where(b => b.started)) Call(b, message);
		}

		// Calls a message by name on a behaviour, public or private; a method that returns IEnumerator
		// is started as a coroutine.
		static void Call(Behaviour b, string message, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
				methods[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			object result;
			try
			{
				result = method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine) StartCoroutine(b, routine);
		}

		internal static void Send(GameObject target, string message, params object[] args)
		{
			foreach (Behaviour b in target.components.OfType<Behaviour>().ToList()) Call(b, message, args);
		}

		internal static void StartCoroutine(Behaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

		// Runs a coroutine to its next yield; WaitForSeconds holds it for that much scaled time.
		static void Resume(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			r.resumeAt = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
			routines.Add(r);
		}

	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);

		public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);

		// "Fire1" is the left mouse button.
		public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && Host.mouseDown;

		public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && Host.mouseUp;

		// In screen pixels, origin bottom-left.
		public static Vector3 mousePosition => new Vector3(Host.cursor.x, Screen.height - Host.cursor.y, 0);
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Application
	{
		// The scene is replaced at the start of the next frame.
		public static void LoadLevel(string name) => Host.pendingLevel = Host.IndexOf(name);

		public static void LoadLevel(int index) => Host.pendingLevel = index;

		public static void Quit()
		{
			Host.quit = true;
			PlayerPrefs.Save();
		}
	}

	public static class Debug
	{
		// There is no renderer to draw it.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The rigidbodies move by their velocities; a new overlap of a rigidbody's collider with a
		// trigger (or of a trigger rigidbody with a collider) sends OnTriggerEnter to both objects.
		internal static void Step()
		{
			List<Collider> colliders = Host.All<Collider>();
			foreach (Rigidbody body in Host.All<Rigidbody>())
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			foreach (Collider a in colliders.Where(c => c.rigidbody != null))
				foreach (Collider b in colliders)
				{
					if (a == b || !(a.isTrigger || b.isTrigger) || (b.rigidbody != null && colliders.IndexOf(b) < colliders.IndexOf(a))) continue;
					if (!Overlap(a, b)) touching.Remove((a, b));
					else if (touching.Add((a, b)))
					{
						Host.Send(a.gameObject, "OnTriggerEnter", b);
						Host.Send(b.gameObject, "OnTriggerEnter", a);
					}
				}
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			Vector3 p = a.transform.position, q = b.transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(p[i] - q[i]) >= (a.size[i] + b.size[i]) / 2) return false;
			return true;
		}

		// The nearest box that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider c in Host.All<Collider>())
			{
				float enter = 0, exit = nearest;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], low = c.transform.position[i] - c.size[i] / 2, high = low + c.size[i];
					if (d == 0)
					{
						if (o < low || o > high) enter = float.PositiveInfinity;
						continue;
					}
					float t1 = (low - o) / d, t2 = (high - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit) continue;
				nearest = enter;
				hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter };
			}
			return hitInfo.collider != null;
		}
	}

	// Ints and floats in memory, written to a plain text file (key, kind, value a line) on Save and on Quit.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
				values[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
		}

		public static int GetInt(string key) => GetInt(key, 0);

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static void SetInt(string key, int value) => values[key] = value;

		public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;

		public static void SetFloat(string key, float value) => values[key] = value;

		public static void DeleteAll() => values.Clear();

		public static void Save() => File.WriteAllLines(file, values.Select(p =>
			p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}
}
