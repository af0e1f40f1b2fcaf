// Stand-in for the Unity engine's player loop: Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, end-of-frame destroys and time;
// OnApplicationPause/OnApplicationQuit when the player goes away (Quit).
// The host (the Player, or a test) calls PlayerLoop.Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		// What the routine waits for: a frame number, a time, the end of the frame, or another operation.
		internal int m_ResumeFrame;
		internal float m_ResumeTime;
		internal bool m_EndOfFrame;
		internal Func<bool> m_Until;

		internal Coroutine()
		{
		}
	}

	public static class PlayerLoop
	{
		/// <summary>Seconds of game time that one frame advances.</summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>Longest real time a frame waits for outstanding WWW requests (the network counts as instant in game time).</summary>
		public static int NetworkWaitMilliseconds = 15000;

		/// <summary>Exceptions thrown by the game's callbacks, which Unity logs and goes on from.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<ITicker> s_Tickers = new List<ITicker>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<WWW> s_PendingWWW = new List<WWW>();
		static readonly Queue<Action> s_MainThreadQueue = new Queue<Action>();

		internal static int s_FrameCount;
		internal static float s_Time;

		internal interface ITicker
		{
			void Tick(float deltaTime);
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			// This stub never sends FixedUpdate or OnGUI, unlike Unity. A WaitForFixedUpdate
			// matches no case in Advance, so it only waits one frame, like yield return null.
			WaitForNetwork();
			lock (s_MainThreadQueue)
			{
				while (s_MainThreadQueue.Count > 0)
				{
					Guard(s_MainThreadQueue.Dequeue());
				}
			}
			Input.BeginFrame();
			MonoBehaviour[] behaviours = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.m_Started && mb.isActiveAndEnabled)
				{
					mb.m_Started = true;
					CallLifecycle(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_Started && mb.isActiveAndEnabled)
				{
					CallLifecycle(mb, "Update");
				}
			}
			foreach (ITicker t in s_Tickers.ToArray())
			{
				if (!(t is Behaviour b) || b.isActiveAndEnabled)
				{
					Guard(() => t.Tick(FrameStep));
				}
			}
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_Started && mb.isActiveAndEnabled)
				{
					CallLifecycle(mb, "LateUpdate");
				}
			}
			RunCoroutines(true);
			RunDestroyQueue();
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_FrameCount++;
			// In this stub, game time advances by the fixed FrameStep however much real time the
			// frame took. Unity's frame time follows the clock.
			s_Time += FrameStep;
		}

		/// <summary>Runs frames for this much game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep));
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		/// <summary>Runs frames until the condition holds or the game time runs out; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = s_Time + maxSeconds;
			while (!condition())
			{
				if (s_Time >= end)
				{
					return false;
				}
				Step();
			}
			return true;
		}

		/// <summary>
		/// The player going away, as Unity tells the game: OnApplicationPause(true), then OnApplicationQuit, to every live
		/// component that has them.
		/// </summary>
		public static void Quit()
		{
			foreach (KeyValuePair<string, object> message in new[] { new KeyValuePair<string, object>("OnApplicationPause", true), new KeyValuePair<string, object>("OnApplicationQuit", null) })
			{
				foreach (MonoBehaviour mb in s_Behaviours.Where(b => !b.m_Destroyed).ToArray())
				{
					MethodInfo m = Messenger.FindMethod(mb.GetType(), message.Key, message.Value);
					if (m != null)
					{
						Messenger.Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { message.Value });
					}
				}
			}
		}

		/// <summary>Queues work from another thread to run at the start of the next frame.</summary>
		public static void RunOnMainThread(Action action)
		{
			lock (s_MainThreadQueue)
			{
				s_MainThreadQueue.Enqueue(action);
			}
		}

		/// <summary>Destroys every object and clears the loop, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray())
			{
				DestroyNow(go);
			}
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Tickers.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			lock (s_PendingWWW)
			{
				s_PendingWWW.Clear();
			}
			Exceptions.Clear();
			s_FrameCount = 0;
			s_Time = 0f;
		}

		static void WaitForNetwork()
		{
			DateTime limit = DateTime.UtcNow.AddMilliseconds(NetworkWaitMilliseconds);
			while (true)
			{
				bool pending;
				lock (s_PendingWWW)
				{
					s_PendingWWW.RemoveAll(w => w.isDone);
					pending = s_PendingWWW.Count > 0;
				}
				if (!pending || DateTime.UtcNow > limit)
				{
					return;
				}
				System.Threading.Thread.Sleep(1);
			}
		}

		internal static IEnumerable<GameObject> Roots()
		{
			return s_Roots.Where(g => !g.m_Destroyed).ToArray();
		}

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject root in Roots())
			{
				foreach (Transform t in root.transform.SelfAndDescendants())
				{
					if (!t.m_GameObject.m_Destroyed)
					{
						yield return t.m_GameObject;
					}
				}
			}
		}

		/// <summary>The root objects of the scene, for the Player's screen dump.</summary>
		public static GameObject[] GetRootGameObjects()
		{
			return Roots().ToArray();
		}

		internal static void AddRoot(GameObject go)
		{
			if (!s_Roots.Contains(go))
			{
				s_Roots.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			s_Roots.Remove(go);
		}

		internal static void AddTicker(ITicker t)
		{
			s_Tickers.Add(t);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb && !s_Behaviours.Contains(mb))
			{
				s_Behaviours.Add(mb);
			}
			if (c is ITicker t && !s_Tickers.Contains(t))
			{
				s_Tickers.Add(t);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c.m_GameObject.m_IsAsset || c.m_GameObject.IsInAsset())
			{
				return;
			}
			Register(c);
			if (c is MonoBehaviour mb && c.m_GameObject.activeInHierarchy)
			{
				Activate(mb);
			}
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.m_Destroyed)
			{
				return;
			}
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallLifecycle(mb, "Awake");
			}
			if (mb.enabled && !mb.m_OnEnableSent && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnableSent = true;
				CallLifecycle(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = false;
				CallLifecycle(mb, "OnDisable");
			}
		}

		/// <summary>Sends Awake/OnEnable or OnDisable to what an activation change of this object switched on or off.</summary>
		internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
		{
			if (go.m_IsAsset || go.IsInAsset())
			{
				return;
			}
			bool now = go.activeInHierarchy;
			if (now == wasActive)
			{
				return;
			}
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				GameObject g = t.m_GameObject;
				if (now)
				{
					if (!g.activeInHierarchy)
					{
						continue;
					}
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Register(mb);
							Activate(mb);
						}
					}
				}
				else
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Deactivate(mb);
							StopCoroutines(mb, r => true);
						}
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled)
			{
				Activate(mb);
			}
			else
			{
				Deactivate(mb);
			}
		}

		/// <summary>Runs the callbacks of a freshly cloned hierarchy, as Instantiate does.</summary>
		internal static void OnInstantiated(GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					Register(c);
				}
			}
			if (!root.activeInHierarchy)
			{
				return;
			}
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
			{
				if (!t.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						Activate(mb);
					}
				}
			}
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_LifecycleCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		static MethodInfo FindLifecycle(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (!s_LifecycleCache.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null)
					{
						break;
					}
				}
				s_LifecycleCache[key] = m;
			}
			return m;
		}

		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindLifecycle(mb.GetType(), name);
			if (m == null)
			{
				return;
			}
			object result = null;
			try
			{
				result = m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			if (result is IEnumerator routine && !mb.m_Destroyed)
			{
				StartCoroutine(mb, routine, null);
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			if (owner == null || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				c.m_Done = true;
				return c;
			}
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Owner == owner && which(c))
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
				}
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.m_EndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (c.m_Until != null)
			{
				return c.m_Until();
			}
			return s_FrameCount >= c.m_ResumeFrame && s_Time >= c.m_ResumeTime;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
				{
					continue;
				}
				if (c.m_Owner == null || c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
					continue;
				}
				if (Ready(c, endOfFrame))
				{
					Advance(c);
				}
			}
		}

		/// <summary>Runs the routine to its next yield and records what it now waits for.</summary>
		static void Advance(Coroutine c)
		{
			c.m_Until = null;
			c.m_EndOfFrame = false;
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more || c.m_Done)
			{
				c.m_Done = true;
				s_Coroutines.Remove(c);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_ResumeFrame = s_FrameCount + 1;
			c.m_ResumeTime = 0f;
			switch (y)
			{
				case WaitForSeconds w:
					c.m_ResumeFrame = s_FrameCount;
					c.m_ResumeTime = s_Time + w.m_Seconds;
					break;
				case WaitForEndOfFrame _:
					c.m_EndOfFrame = true;
					break;
				case Coroutine other:
					c.m_Until = () => other.m_Done;
					break;
				case CustomYieldInstruction custom:
					c.m_Until = () => !custom.keepWaiting;
					break;
				case IEnumerator nested:
					Coroutine child = StartCoroutine(c.m_Owner, nested, null);
					c.m_Until = () => child.m_Done;
					break;
				case WWW www:
					c.m_Until = () => www.isDone;
					break;
				case AsyncOperation op:
					c.m_Until = () => op.isDone;
					break;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = s_Time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Any(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.owner == null || e.owner.m_Destroyed)
				{
					s_Invokes.Remove(e);
					continue;
				}
				if (s_Time < e.time || !s_Invokes.Contains(e))
				{
					continue;
				}
				if (e.repeat > 0f)
				{
					e.time += e.repeat;
				}
				else
				{
					s_Invokes.Remove(e);
				}
				if (!e.owner.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				// Given a null value, FindMethod also accepts a method with one reference-type or
				// nullable parameter, which is then called with null. Unity's Invoke calls only
				// methods without parameters.
				MethodInfo m = Messenger.FindMethod(e.owner.GetType(), e.method, null);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				object result = null;
				try
				{
					result = m.Invoke(e.owner, m.GetParameters().Length == 0 ? null : new object[] { null });
				}
				catch (TargetInvocationException ex)
				{
					Report(ex.InnerException ?? ex);
				}
				if (result is IEnumerator routine)
				{
					StartCoroutine(e.owner, routine, e.method);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj.m_DestroyQueued)
			{
				return;
			}
			obj.m_DestroyQueued = true;
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, s_Time + delay));
		}

		static void RunDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> e in s_DestroyQueue.ToArray())
			{
				if (e.Value <= s_Time + FrameStep * 0.5f)
				{
					s_DestroyQueue.Remove(e);
					DestroyNow(e.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			switch (obj)
			{
				case GameObject go:
					DestroyGameObject(go);
					break;
				case Transform t:
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					break;
				case Component c:
					DestroyComponent(c);
					if (c.m_GameObject != null)
					{
						c.m_GameObject.m_Components.Remove(c);
					}
					break;
				default:
					obj.m_Destroyed = true;
					break;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				if (mb.m_Awoken)
				{
					CallLifecycle(mb, "OnDestroy");
				}
				StopCoroutines(mb, r => true);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
			if (c is ITicker t)
			{
				s_Tickers.Remove(t);
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<Transform> all = go.transform.SelfAndDescendants().ToList();
			// OnDisable on everything first, then OnDestroy, children after their parent as Unity does.
			foreach (Transform t in all)
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						Deactivate(mb);
					}
				}
			}
			foreach (Transform t in all)
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					DestroyComponent(c);
				}
				t.m_GameObject.m_Destroyed = true;
			}
			Transform p = go.transform.m_Parent;
			if (p != null)
			{
				p.m_Children.Remove(go.transform);
			}
			s_Roots.Remove(go);
		}

		/// <summary>Destroys the scene's objects that were not kept by DontDestroyOnLoad, as a level load does.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Roots.ToArray())
			{
				if (!go.m_DontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}
	}
}
