// Stand-in for the engine's player loop: the scene registry, the frames, the user's input and
// what a player would see or hear, recorded for the host to print. No rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		internal static string pendingLevel;
		/// <summary>True while AddComponent runs a component's constructor, where the engine refuses loads.</summary>
		internal static bool constructing;
		static int frames, levelFrames;

		public static string sceneName { get; private set; }
		public static int sceneIndex { get; private set; }
		/// <summary>URLs opened, ads, analytics, leaderboard and device calls, in order.</summary>
		public static List<string> recorded = new List<string>();
		/// <summary>Each sound played, by clip name, with its count.</summary>
		public static Dictionary<string, int> sounds = new Dictionary<string, int>();
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<string> drawn = new List<string>();

		/// <summary>A fresh player: no scenes, no objects, prefs read from prefsFile.</summary>
		public static void Boot(string prefsFile, bool desktop)
		{
			objects.Clear();
			scenes.Clear();
			destroyQueue.Clear();
			recorded.Clear();
			sounds.Clear();
			drawn.Clear();
			frames = 0;
			Time.time = 0;
			Input.Clear();
			Input.keysHeld.Clear();
			Input.mouseHeld = false;
			Application.platform = desktop ? RuntimePlatform.LinuxPlayer : RuntimePlatform.Android;
			Application.internetReachability = NetworkReachability.NotReachable;
			PlayerPrefs.Open(prefsFile);
			GooglePlayCenterWrapper.Reset();
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static string SceneAt(int index) { return index < scenes.Count ? scenes[index].Key : "#" + index; }

		/// <summary>Takes the current scene down and builds the named one (or the one at that index).</summary>
		public static void Load(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Record("LoadLevel: no scene " + name);
				return;
			}
			foreach (GameObject o in objects.ToArray())
				Kill(o);
			objects.Clear();
			destroyQueue.Clear();
			touching.Clear();
			levelFrames = 0;
			Time.timeSinceLevelLoad = 0;
			sceneName = scenes[index].Key;
			sceneIndex = index;
			scenes[index].Value();
		}

		/// <summary>Takes a built object out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject o in Tree(go))
				objects.Remove(o);
			return go;
		}

		public static GameObject FindAny(string name) { return objects.FirstOrDefault(o => o.name == name); }
		public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		/// <summary>One frame: Start, Update, animation, physics, OnGUI, then destroys and a level load.</summary>
		public static void Frame()
		{
			// Each frame advances game time by exactly 1/30 s in this stub, whereas in Unity
			// deltaTime is the measured length of the previous frame.
			Time.deltaTime = 1 / 30f;
			Time.time = ++frames / 30f;
			Time.timeSinceLevelLoad = ++levelFrames / 30f;
			MonoBehaviour[] fresh;
			while ((fresh = Scripts().Where(b => !b.started && Live(b)).ToArray()).Length > 0)
				foreach (MonoBehaviour b in fresh)
					if (!b.started && Live(b))
					{
						b.started = true;
						Call(b, "Start", null);
					}
			foreach (MonoBehaviour b in Scripts())
				if (b.started && Live(b))
					Call(b, "Update", null);
			foreach (Animation a in All<Animation>())
				a.Step(Time.deltaTime);
			Physics.Step();
			drawn.Clear();
			foreach (MonoBehaviour b in Scripts())
				if (b.started && Live(b))
					Call(b, "OnGUI", null);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time + 0.0001f)
				{
					destroyQueue.Remove(d);
					if (d.Key is GameObject)
						Kill((GameObject)d.Key);
					else if (d.Key is Component)
					{
						d.Key.destroyed = true;
						((Component)d.Key).gameObject.components.Remove((Component)d.Key);
					}
				}
			Input.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>The user clicks (taps) the object.</summary>
		public static void Click(GameObject go) { Send(go, "OnMouseDown", null); }

		/// <summary>A touch (the mouse on a desktop player) at screen pixel x, y, origin bottom left.</summary>
		public static void Pointer(float x, float y, TouchPhase phase)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseDown = phase == TouchPhase.Began;
			Input.mouseHeld = phase != TouchPhase.Ended;
			if (Application.platform == RuntimePlatform.Android)
				Input.touchList.Add(new Touch { position = new Vector2(x, y), phase = phase });
		}

		public static void Key(KeyCode key, bool down)
		{
			if (down)
				Input.keysHeld.Add(key);
			else if (Input.keysHeld.Remove(key))
				Input.keysUp.Add(key);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Scripts())
				if (Live(b))
					Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void Record(string what) { recorded.Add(what); }

		internal static void Played(AudioClip clip)
		{
			if (clip == null) return;
			int n;
			sounds.TryGetValue(clip.name, out n);
			sounds[clip.name] = n + 1;
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject o in Tree(c.gameObject))
					yield return o;
		}

		internal static T[] All<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		static MonoBehaviour[] Scripts() { return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray(); }
		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Kill(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent = null;
			foreach (GameObject o in Tree(go))
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>()) Call(b, "OnDestroy", null);
				objects.Remove(o);
			}
		}

		/// <summary>Copies an object with its children and components; fields are copied shallowly.</summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			// Component fields are cloned member by member here, so a field that refers to an
			// object inside the copied hierarchy still points at the original. Unity's Instantiate
			// remaps such references to their counterparts in the copy.
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.Clone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour) ((MonoBehaviour)clone).started = false;
				if (clone is Animation) ((Animation)clone).CopyStates();
				if (clone is Renderer) ((Renderer)clone).material = new Material { color = ((Renderer)c).material.color };
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children.ToArray())
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>Calls a message method by name on every script of the object.</summary>
		internal static void Send(GameObject go, string method, object arg)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				Call(b, method, arg);
		}

		internal static void Call(MonoBehaviour b, string method, object arg)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			ParameterInfo[] p = m.GetParameters();
			AnimationEvent e = arg as AnimationEvent;
			if (e != null && p.Length == 1)
				arg = p[0].ParameterType == typeof(int) ? e.intParameter : p[0].ParameterType == typeof(float) ? (object)e.floatParameter : e;
			// The method's return value is discarded. A Start or other message written as an
			// IEnumerator coroutine therefore stops after the enumerator is created and none of
			// its body runs, unlike Unity, which runs it as a coroutine.
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new[] { arg }, null);
		}

		internal static void Collide()
		{
			Collider[] all = All<Collider>().Where(c => c.enabled).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Rigidbody a = all[i].attachedRigidbody, b = all[j].attachedRigidbody;
					if (a == b || !all[i].Overlaps(all[j]))
						continue;
					Tuple<Collider, Collider> pair = Tuple.Create(all[i], all[j]);
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					Hit(all[i], all[j], a);
					Hit(all[j], all[i], b);
				}
			touching = now;
		}

		static void Hit(Collider self, Collider other, Rigidbody body)
		{
			Collision collision = new Collision { collider = other };
			Send(self.gameObject, "OnCollisionEnter", collision);
			if (body != null && body.gameObject != self.gameObject)
				Send(body.gameObject, "OnCollisionEnter", collision);
		}
	}
}
