// Stand-in for the Unity engine (UnityEngine): the player loop, levels, resources and the platform.
// Host is the part a host program (example/, the tests) drives: frames, clicks, prefabs, scene building.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Host
	{
		public static float frameStep = 0.1f;
		public static readonly List<string> log = new List<string>();

		// Builds the named level's objects; set by the host program.
		public static Action<string> sceneBuilder;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static string pendingLevel;
		internal static double now;
		internal static int frameCount;
		static readonly HashSet<KeyValuePair<Rigidbody, Collider>> overlaps = new HashSet<KeyValuePair<Rigidbody, Collider>>();

		public static void Print(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		// Empties the world: every object, coroutine, prefab, setting and the clock.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.DestroyNow();
			objects.Clear();
			coroutines.Clear();
			prefabs.Clear();
			overlaps.Clear();
			log.Clear();
			Resources.cache.Clear();
			PlayerPrefs.values.Clear();
			GUI.Reset();
			pendingLevel = null;
			now = 0;
			frameCount = 0;
			Time.deltaTime = 0;
			Input.mousePosition = Vector3.zero;
			Application.loadedLevelName = "";
			Application.internetReachability = NetworkReachability.NotReachable;
			Random.source = new System.Random(0);
		}

		// Takes the object out of the scene and keeps it as a prefab that Resources.Load finds by name.
		public static GameObject RegisterPrefab(string name, GameObject go)
		{
			MakePrefab(go);
			prefabs[name] = go;
			return go;
		}

		// Takes the object out of the scene: an asset that only Instantiate copies into it.
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Hierarchy()) objects.Remove(g);
			return go;
		}

		// Loads a level at once, as at the start of the program.
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			DoLoad();
		}

		static void DoLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) go.DestroyNow();
			coroutines.RemoveAll(c => c.owner == null);
			Application.loadedLevelName = name;
			Print("level: " + name);
			if (sceneBuilder != null) sceneBuilder(name);
		}

		public static void Click(float x, float y) { GUI.pendingClick = new Vector2(x, y); }

		// Puts the mouse at screen (x, y) and sends the message to the named object.
		public static void Mouse(string objectName, string message, float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			GameObject go = GameObject.Find(objectName);
			if (go == null) Print("no object named " + objectName);
			else go.SendMessage(message);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameStep;
			now += frameStep;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it once for each
			// fixed time step that fits in the frame, which can be none or several.
			Run(Behaviours(), "FixedUpdate");
			Triggers();
			Run(Behaviours(), "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && !c.endOfFrame && c.frame < frameCount && Alive(c) && now + 1e-6 >= c.resumeTime) Step(c);
			GUI.BeginPass();
			Run(Behaviours(), "OnGUI");
			GUI.EndPass();
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.endOfFrame && Alive(c)) Step(c);
			coroutines.RemoveAll(c => c.done || c.owner == null);
			if (pendingLevel != null) DoLoad();
		}

		static bool Alive(Coroutine c) { return c.owner != null && c.owner.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Run(List<MonoBehaviour> behaviours, string method)
		{
			foreach (MonoBehaviour b in behaviours)
				if (b != null && b.gameObject.activeInHierarchy) Call(b, method);
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		internal static void Step(Coroutine c)
		{
			c.endOfFrame = false;
			c.resumeTime = 0;
			c.frame = frameCount;
			try
			{
				if (c.owner == null || !c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Report(e);
				return;
			}
			object current = c.routine.Current;
			if (current is WaitForSeconds) c.resumeTime = now + ((WaitForSeconds)current).seconds;
			else if (current is WaitForEndOfFrame) c.endOfFrame = true;
		}

		static void Triggers()
		{
			List<Collider> triggers = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().Where(c => c.isTrigger).ToList();
			foreach (Rigidbody body in objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null).ToList())
				foreach (Collider trigger in triggers)
				{
					if (body == null || trigger == null || trigger.gameObject == body.gameObject) continue;
					Bounds own = body.collider != null ? body.collider.bounds : Geometry.Bounds(body.gameObject, null);
					KeyValuePair<Rigidbody, Collider> pair = new KeyValuePair<Rigidbody, Collider>(body, trigger);
					bool touching = own.Intersects(trigger.bounds);
					if (touching && overlaps.Add(pair)) body.gameObject.SendMessage("OnTriggerEnter", trigger);
					else if (!touching && overlaps.Remove(pair)) body.gameObject.SendMessage("OnTriggerExit", trigger);
				}
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			return m;
		}

		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(b, m, null);
		}

		// Calls a message on a behaviour; one that returns IEnumerator runs as a coroutine.
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e) { Print("exception: " + e.GetType().Name + ": " + e.Message + " " + string.Join(" <- ", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.")).Take(2).Select(l => l.Trim()))); }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		/// <summary>
		/// deltaTime is always Host.frameStep after a frame, and time advances by that same step,
		/// unlike Unity, which measures real elapsed time.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>
		/// No touches ever arrive in this stub: touchCount is always 0 and touches is always empty.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable sizes here, where Unity reports the real display's size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Print("error: " + message); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get
			{
				string os = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows" : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "Mac OS X" : "Linux";
				return os + " " + Environment.OSVersion.Version;
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and are cleared by Host.Reset, whereas Unity keeps
		/// PlayerPrefs between runs.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) ? v as string ?? "" : ""; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static NetworkReachability internetReachability { get; set; }

		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void OpenURL(string url) { Host.Print("open url: " + url); }

		// The project's src/Assets, found from where the program runs.
		public static string dataPath
		{
			get
			{
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return Path.Combine(d.FullName, "src", "Assets");
				return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "soypals-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string[] folders;

		public static Object Load(string path) { return Load(path, null); }

		// A file under a Resources folder loads as a TextAsset; a GameObject is a prefab the host registered;
		// anything else is missing art: a blank placeholder of the type asked for, named after the path's last part.
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			string key = path + "|" + type;
			Object found;
			if (cache.TryGetValue(key, out found)) return found;
			if (folders == null) folders = Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories);
			string file = folders.Select(d => Path.GetDirectoryName(Path.Combine(d, path))).Where(Directory.Exists)
				.SelectMany(d => Directory.GetFiles(d, Path.GetFileName(path) + ".*")).FirstOrDefault();
			if (file != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
				return cache[key] = new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
			GameObject prefab;
			if ((type == null || type == typeof(GameObject)) && Host.prefabs.TryGetValue(path, out prefab)) return prefab;
			if (type == typeof(GameObject)) return null;
			// A path with no asset gives a placeholder here, unlike Unity's Resources.Load, which
			// returns null.
			Type made = type == null || type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type;
			Object placeholder = (Object)Activator.CreateInstance(made, true);
			placeholder.name = path.Split('/').Last();
			return cache[key] = placeholder;
		}
	}
}
