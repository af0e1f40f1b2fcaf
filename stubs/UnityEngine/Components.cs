// Stand-in for the Unity engine's physics, audio and animation components. Nothing is simulated, played or drawn; each keeps the values
// set on it and reports what the game asks (a playing clip, the animator's state and parameters), with clips of the placeholder length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>
		/// Always misses; Unity tests the ray against the collider's shape.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { float r = radius * 2f * transform.lossyScale.x; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	public class MeshCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public void AddForce(Vector3 force) { }
	}

	public static class Physics
	{
		/// <summary>The enabled colliders whose bounds reach into the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, -1);
		}

		/// <summary>
		/// Tests each collider's axis-aligned bounds, not its shape, and a capsule or mesh collider
		/// counts as the single point at its position; Unity tests the real shapes.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var list = new List<Collider>();
			foreach (GameObject go in PlayerLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>())
				{
					Bounds b = c.bounds;
					Vector3 closest = Vector3.Max(b.min, Vector3.Min(position, b.max));
					if (c.enabled && (closest - position).sqrMagnitude <= radius * radius)
					{
						list.Add(c);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Raycasts never hit here, unlike Unity.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return new RaycastHit[0];
		}
	}

	/// <summary>A blank sound: the game's audio is not here. It has a fixed placeholder length.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public bool isReadyToPlay { get { return true; } }
		public int samples { get { return (int)(length * frequency); } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 2; } }

		/// <summary>
		/// Only the length is kept: the clip still reports 44100 Hz and two channels whatever is
		/// passed, where Unity keeps the given channels and frequency.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour, PlayerLoop.ITicker
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public float pan { get; set; }
		public float time { get; set; }
		public bool ignoreListenerVolume { get; set; }

		/// <summary>Every clip this source was asked to play, in order (what the game played, for the host and tests).</summary>
		public readonly List<string> PlayedClips = new List<string>();

		float m_Remaining;
		float m_Delay;
		bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			Play(0UL);
		}

		/// <summary>
		/// The delay is ignored and the clip starts at once; Unity waits that many samples first.
		/// </summary>
		public void Play(ulong delay)
		{
			m_Delay = 0f;
			Start();
		}

		public void PlayDelayed(float delay)
		{
			m_Delay = delay;
			Start();
		}

		void Start()
		{
			if (clip == null)
			{
				return;
			}
			m_Playing = true;
			time = 0f;
			m_Remaining = m_Delay + clip.length;
			PlayedClips.Add(clip.name);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			PlayOneShot(oneShot, 1f);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null)
			{
				PlayedClips.Add(oneShot.name);
			}
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			m_Playing = false;
		}

		void PlayerLoop.ITicker.Tick(float deltaTime)
		{
			if (!m_Playing)
			{
				return;
			}
			time += deltaTime;
			m_Remaining -= deltaTime;
			if (m_Remaining <= 0f)
			{
				if (loop && clip != null)
				{
					time = 0f;
					m_Remaining = clip.length;
				}
				else
				{
					m_Playing = false;
				}
			}
		}

		/// <summary>
		/// Plays nothing, where Unity makes a temporary object that plays the clip there.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 0.5f;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get { return 30f; } }
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists)
		{
			return !ReferenceEquals(exists, null);
		}
	}

	public class AnimationState : TrackedReference
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}

	/// <summary>Legacy animation: a clip plays for its placeholder length, then stops unless it loops.</summary>
	public class Animation : Behaviour, IEnumerable, PlayerLoop.ITicker
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		AnimationState State(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (!m_States.TryGetValue(name, out AnimationState s))
			{
				AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
				m_States[name] = s;
			}
			return s;
		}

		public bool isPlaying
		{
			get { return m_States.Values.Any(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			return m_States.TryGetValue(name, out AnimationState s) && s.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		/// <summary>
		/// Every state stops, whatever the mode and layer, and a name with no clip still gets a
		/// state and true; Unity returns false for an unknown animation.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			foreach (AnimationState other in m_States.Values)
			{
				other.enabled = false;
			}
			AnimationState s = State(animation);
			s.enabled = true;
			s.time = 0f;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		/// <summary>
		/// Plays at once instead of after the current animations end.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			Play(animation);
			return State(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			if (m_States.TryGetValue(name, out AnimationState s))
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Sample()
		{
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_States.Values)
			{
				s.time = 0f;
			}
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			m_States[newName] = new AnimationState { name = newName, clip = newClip };
		}

		public AnimationClip GetClip(string name)
		{
			return m_States.TryGetValue(name, out AnimationState s) ? s.clip : null;
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		public IEnumerator GetEnumerator()
		{
			if (clip != null)
			{
				State(clip.name);
			}
			return m_States.Values.ToList().GetEnumerator();
		}

		void PlayerLoop.ITicker.Tick(float deltaTime)
		{
			foreach (AnimationState s in m_States.Values)
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += deltaTime * s.speed;
				if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever)
				{
					s.enabled = false;
				}
			}
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		internal float m_Length;

		public bool IsName(string name)
		{
			if (m_Name == null || name == null)
			{
				return false;
			}
			return m_Name == name || m_Name.EndsWith("." + name) || name.EndsWith("." + m_Name);
		}

		/// <summary>
		/// Tags are never matched and states never report looping here.
		/// </summary>
		public bool IsTag(string tag) { return false; }
		public int nameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
		public int shortNameHash { get { return nameHash; } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return false; } }
	}

	/// <summary>
	/// Keeps its parameters and its current state per layer. A state is entered by Play/CrossFade; its time runs on in the loop,
	/// and the state lasts the placeholder clip length, so normalizedTime passes 1 after that length.
	/// </summary>
	public class Animator : Behaviour, PlayerLoop.ITicker
	{
		/// <summary>Length in seconds of every placeholder state.</summary>
		public static float StateLength = 0.5f;

		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		readonly Dictionary<int, string> m_StateByLayer = new Dictionary<int, string>();
		readonly Dictionary<int, float> m_TimeByLayer = new Dictionary<int, float>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public int layerCount { get { return Math.Max(1, m_StateByLayer.Count); } }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name ?? "")
				{
					h = (h ^ c) * 16777619;
				}
				return h;
			}
		}

		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		/// <summary>
		/// A parameter set by id is stored under the id's digits, so reading it by name does not
		/// find it, unlike Unity, where the id is the name's hash and both reach one parameter.
		/// </summary>
		public void SetBool(int id, bool value) { m_Parameters[id.ToString()] = value; }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public void SetFloat(int id, float value) { m_Parameters[id.ToString()] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public void SetInteger(int id, int value) { m_Parameters[id.ToString()] = value; }
		public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { m_Parameters[name] = true; }
		public void SetTrigger(int id) { m_Parameters[id.ToString()] = true; }
		public void ResetTrigger(string name) { m_Parameters.Remove(name); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		/// <summary>
		/// An infinite time, which in Unity keeps the state's current time, starts the state at
		/// zero here; a negative layer always means layer 0.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int l = layer < 0 ? 0 : layer;
			m_StateByLayer[l] = stateName;
			m_TimeByLayer[l] = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
		}

		/// <summary>
		/// Does nothing, where Unity plays the state with that hash.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { }

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			m_StateByLayer.TryGetValue(layerIndex, out string state);
			m_TimeByLayer.TryGetValue(layerIndex, out float t);
			return new AnimatorStateInfo { m_Name = state, m_NormalizedTime = t / StateLength, m_Length = StateLength };
		}

		/// <summary>
		/// No transition is ever in progress here, so the next state's info is always blank.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public void Update(float deltaTime)
		{
			((PlayerLoop.ITicker)this).Tick(deltaTime);
		}

		/// <summary>
		/// The states the controller (art) runs through by itself on layer 0, a view attribute ("start,end"): the first is
		/// entered each time the object is shown, each lasts StateLength, the last one holds. Play/CrossFade still jump anywhere.
		/// </summary>
		public string states { get; set; }
		int m_LastTick = -2;

		void PlayerLoop.ITicker.Tick(float deltaTime)
		{
			if (!string.IsNullOrEmpty(states))
			{
				string[] list = states.Split(',');
				bool shown = Time.frameCount - m_LastTick > 1;
				m_LastTick = Time.frameCount;
				m_StateByLayer.TryGetValue(0, out string now);
				int i = Array.IndexOf(list, now);
				if (shown)
				{
					Play(list[0], 0, 0f);
					return;
				}
				if (0 <= i && i < list.Length - 1 && m_TimeByLayer[0] >= StateLength)
				{
					Play(list[i + 1], 0, 0f);
					return;
				}
			}
			foreach (int l in m_TimeByLayer.Keys.ToList())
			{
				m_TimeByLayer[l] += deltaTime * speed;
			}
		}
	}
}
