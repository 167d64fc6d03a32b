// Stand-in for the engine's components (UnityEngine, 4.x era): animation, sound, cameras, renderers,
// particles and box physics. Called members only; plain behaviour, no rendering.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public float floatParameter;
		public int intParameter;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		/// <summary>Set by the host, as the clip's asset would.</summary>
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public float time;
		internal bool playing;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

		/// <summary>The host's part: the clip, named; the first one added is the default.</summary>
		public void AddClip(AnimationClip clip, string name)
		{
			clip.name = name;
			states[name] = new AnimationState { name = name, clip = clip };
			if (this.clip == null) this.clip = clip;
		}

		public bool Play()
		{
			AnimationState s = states.Values.FirstOrDefault(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		/// <summary>Stops the other clips; a clip that is playing goes on without rewinding.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states.Values)
				if (other != s) other.playing = false;
			if (!s.playing) s.time = 0;
			s.playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.playing = false;
				s.time = 0;
			}
		}

		internal void CopyStates()
		{
			states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Key, clip = p.Value.clip, speed = p.Value.speed });
		}

		/// <summary>Advances each playing clip, calls the events passed, and stops a clip at its end.</summary>
		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values.ToArray())
			{
				if (!s.playing) continue;
				float from = s.time;
				s.time += dt * s.speed;
				bool end = s.time >= s.length;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (e.time >= from && (e.time < s.time || end && e.time <= s.length))
						Engine.Send(gameObject, e.functionName, e);
				if (end && s.time >= s.length)
				{
					s.playing = false;
					s.time = 0;
				}
			}
		}
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		bool paused;

		public void Play()
		{
			isPlaying = true;
			paused = false;
			Engine.Played(clip);
		}

		/// <summary>
		/// The delay is ignored and the sound starts at once; Unity starts it after delay seconds.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { Engine.Played(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Played(clip); }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying = paused || isPlaying; paused = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

		public Ray ViewportPointToRay(Vector3 position)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = new Vector3((2 * position.x - 1) * t * Screen.width / Screen.height, (2 * position.y - 1) * t, 1);
			// The ray starts at the camera's position; Unity starts it on the near clip plane.
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field; in Unity, reading material gives the renderer its own copy of the shared
		/// material.
		/// </summary>
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture { }

	public class GUISkin : Object { }

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleAnimator : Component
	{
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>A box: centre (from the object's position) and size, as the host sets them.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest active collider on the ray; one the ray starts inside is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = distance };
			bool found = false;
			foreach (Collider c in Engine.All<Collider>().Where(c => c.enabled))
			{
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				Vector3 lo = c.min, hi = c.max;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (d == 0)
					{
						if (o < lo[i] || o > hi[i]) enter = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
					if (Mathf.Min(t1, t2) > enter)
					{
						enter = Mathf.Min(t1, t2);
						axis = i;
					}
					exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				}
				if (enter > exit || enter < 0 || enter >= hitInfo.distance)
					continue;
				Vector3 normal = new Vector3(0, 0, 0);
				normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(enter), normal = normal, distance = enter };
				found = true;
			}
			return found;
		}

		internal static void Step()
		{
			foreach (Rigidbody r in Engine.All<Rigidbody>())
				if (!r.isKinematic)
					r.transform.position += r.velocity * Time.deltaTime;
			Engine.Collide();
		}
	}
}
