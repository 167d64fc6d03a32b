// Stand-in for the engine's player services (UnityEngine, 4.x era): time, screen, application,
// input, prefs, resources, GUI drawing, the log and the device's Java side. Called members only;
// the host (Engine) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static ScreenOrientation orientation;
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static NetworkReachability internetReachability;
		public static int loadedLevel { get { return Engine.sceneIndex; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.SceneAt(index); }
		public static void OpenURL(string url) { Engine.Record("OpenURL " + url); }
	}

	public enum KeyCode { None, Escape, Space }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host set for this frame.</summary>
	public static class Input
	{
		internal static List<Touch> touchList = new List<Touch>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseHeld;
		public static Vector3 mousePosition;

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		/// <summary>
		/// Only button 0 is ever pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Clear()
		{
			touchList.Clear();
			keysUp.Clear();
			mouseDown = false;
		}
	}

	/// <summary>In memory; Save writes them to the host's file, which Open reads back.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		internal static void Open(string file)
		{
			path = file;
			values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save() { File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value)); }
	}

	/// <summary>Missing art: a blank placeholder of the asked type, named by its path.</summary>
	public static class Resources
	{
		/// <summary>
		/// A missing asset gives a blank object of the type here, unlike Unity, which returns null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (Engine.constructing)
				throw new InvalidOperationException("Load is not allowed to be called from a MonoBehaviour constructor");
			Object o = (Object)Activator.CreateInstance(systemTypeInstance);
			o.name = path;
			return o;
		}

		/// <summary>With no type: an effect prefab, a GameObject with a ParticleSystem.</summary>
		public static Object Load(string path)
		{
			GameObject go = new GameObject(path);
			go.AddComponent<ParticleSystem>();
			return Engine.Prefab(go);
		}
	}

	public static class GUI
	{
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { Engine.drawn.Add(image.name + " " + position); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>The device's Java side: each call is recorded.</summary>
	public class AndroidJavaObject
	{
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Engine.Record("device " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		/// <summary>
		/// The Java call is only recorded and T must be AndroidJavaObject, unlike Unity, which
		/// returns the static method's result as T.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (T)(object)new AndroidJavaObject(className);
		}
	}
}
