// Stand-in for the Unity engine's Input: the mouse, keys and location service, driven by the host's typed commands (Simulate*).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
		public float altitude { get; set; }
		public float horizontalAccuracy { get; set; }
		public float verticalAccuracy { get; set; }
		public double timestamp { get; set; }
	}

	/// <summary>The device has no location service: it stops at once as "Failed" when started.</summary>
	public sealed class LocationService
	{
		public bool isEnabledByUser { get { return false; } }
		public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get { return new LocationInfo(); } }

		public void Start() { status = LocationServiceStatus.Failed; }
		public void Start(float desiredAccuracyInMeters) { Start(); }
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		class FrameInput
		{
			public bool down, held, up;
			public Vector3 position;
			public KeyCode key;
		}

		static readonly Queue<FrameInput> s_Queue = new Queue<FrameInput>();
		static FrameInput s_Current = new FrameInput();
		static readonly LocationService s_Location = new LocationService();

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which counts the fingers touching the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return s_Current.held || s_Current.key != KeyCode.None; } }
		public static bool anyKeyDown { get { return s_Current.down || s_Current.key != KeyCode.None; } }
		public static bool multiTouchEnabled { get; set; }
		public static LocationService location { get { return s_Location; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static Touch GetTouch(int index)
		{
			throw new UnityException("Index out of bounds.");
		}

		internal static void BeginFrame()
		{
			s_Current = s_Queue.Count > 0 ? s_Queue.Dequeue() : new FrameInput { position = mousePosition };
			mousePosition = s_Current.position;
		}

		/// <summary>A press at this screen point next frame and its release the frame after.</summary>
		public static void SimulateTap(Vector3 position)
		{
			s_Queue.Enqueue(new FrameInput { down = true, held = true, position = position });
			s_Queue.Enqueue(new FrameInput { up = true, position = position });
		}

		/// <summary>A press, a move to the end point over the given frames, and a release.</summary>
		public static void SimulateDrag(Vector3 from, Vector3 to, int frames)
		{
			s_Queue.Enqueue(new FrameInput { down = true, held = true, position = from });
			for (int i = 1; i <= frames; i++)
			{
				s_Queue.Enqueue(new FrameInput { held = true, position = Vector3.Lerp(from, to, (float)i / frames) });
			}
			s_Queue.Enqueue(new FrameInput { up = true, position = to });
		}

		/// <summary>A press at the path's first point, a move along each leg (one frame per step pixels or part of them), and a release at its last point.</summary>
		public static int SimulateDrag(IList<Vector3> path, float step)
		{
			s_Queue.Enqueue(new FrameInput { down = true, held = true, position = path[0] });
			int moves = 0;
			for (int p = 1; p < path.Count; p++)
			{
				int frames = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(path[p - 1], path[p]) / step));
				for (int i = 1; i <= frames; i++)
				{
					s_Queue.Enqueue(new FrameInput { held = true, position = Vector3.Lerp(path[p - 1], path[p], (float)i / frames) });
				}
				moves += frames;
			}
			s_Queue.Enqueue(new FrameInput { up = true, position = path[path.Count - 1] });
			return moves;
		}

		/// <summary>A key pressed during the next frame (the back key is Escape).</summary>
		public static void SimulateKeyDown(KeyCode key)
		{
			s_Queue.Enqueue(new FrameInput { key = key, position = mousePosition });
		}

		/// <summary>
		/// Only button 0 is ever pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Current.down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Current.held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Current.up; }
		public static bool GetKeyDown(KeyCode key) { return s_Current.key == key; }
		/// <summary>
		/// True only in the one frame a simulated key is queued, the same as GetKeyDown, unlike
		/// Unity, where GetKey stays true while a key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Current.key == key; }
		/// <summary>
		/// Always false here, unlike Unity, which is true in the frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButton(string name) { return false; }
		/// <summary>
		/// These name-based reads always give false or 0 here, even for names that Unity rejects by
		/// throwing.
		/// </summary>
		public static float GetAxis(string name) { return 0f; }
	}
}
