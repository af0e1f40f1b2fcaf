// Stand-in for the Unity engine's application services: Application, Time, Screen, Debug, PlayerPrefs, SystemInfo, Caching, Handheld, LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Starts true, so an operation created here reads done with progress 1 at once; Unity's
		/// load operations finish over later frames.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		static string s_StreamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

		/// <summary>The URLs the game asked the system browser to open, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Set when the game asked to quit.</summary>
		public static bool QuitRequested;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_LogCallback;

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_PersistentDataPath); return s_PersistentDataPath; }
			set { s_PersistentDataPath = value; }
		}

		public static string streamingAssetsPath
		{
			get { return s_StreamingAssetsPath; }
			set { s_StreamingAssetsPath = value; }
		}

		public static string dataPath
		{
			get { return Directory.GetCurrentDirectory(); }
		}

		public static string temporaryCachePath
		{
			get { return Path.Combine(persistentDataPath, "tmp"); }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.01.00";
		public static string unityVersion { get { return "4.6.0f1"; } }
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		public static bool isLoadingLevel { get { return false; } }

		public static void OpenURL(string url)
		{
			// Only records and logs the URL; Unity hands it to the system browser or app.
			OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			// Only sets QuitRequested, which the Player's command loop checks after each command;
			// Unity stops the application.
			QuitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		public static void RegisterLogCallbackThreaded(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		public static event LogCallback logMessageReceived;

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			s_LogCallback?.Invoke(condition, stackTrace, type);
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		// There are no scenes: loading a level drops the objects not kept by DontDestroyOnLoad.
		public static void LoadLevel(string name)
		{
			PlayerLoop.UnloadScene();
			loadedLevelName = name;
		}

		public static void LoadLevel(int index)
		{
			PlayerLoop.UnloadScene();
			loadedLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			LoadLevel(index);
			return new AsyncOperation();
		}

		public static void LoadLevelAdditive(string name)
		{
			// Only records the name; no objects are added, unlike Unity, which adds the scene's
			// objects to the current ones.
			loadedLevelName = name;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			loadedLevelName = name;
			return new AsyncOperation();
		}

		/// <summary>
		/// Empty body: no file is written, while Unity saves a PNG under the given name.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
		}
	}

	public static class Time
	{
		/// <summary>
		/// time, unscaledTime, fixedTime and realtimeSinceStartup all return PlayerLoop.s_Time, so
		/// unlike Unity they stay equal whatever timeScale is.
		/// </summary>
		public static float time { get { return PlayerLoop.s_Time; } }
		public static float timeSinceLevelLoad { get { return PlayerLoop.s_Time; } }
		public static float deltaTime { get { return PlayerLoop.FrameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return PlayerLoop.FrameStep; } }
		public static float unscaledTime { get { return PlayerLoop.s_Time; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return PlayerLoop.s_Time; } }
		public static float realtimeSinceStartup { get { return PlayerLoop.s_Time; } }
		public static int frameCount { get { return PlayerLoop.s_FrameCount; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// deltaTime is never clamped to maximumDeltaTime here, and smoothDeltaTime is deltaTime
		/// unsmoothed; Unity applies both.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int captureFramerate { get; set; }
	}

	public sealed class Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get; set; } = 320f;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the Player points it at a file or standard error.</summary>
		public static TextWriter Output = Console.Error;

		/// <summary>Drops plain Log lines (warnings and errors still go out).</summary>
		public static bool Quiet;

		public static bool isDebugBuild { get; set; } = true;
		public static bool developerConsoleVisible { get; set; }

		static void Write(LogType type, object message)
		{
			string text = message?.ToString() ?? "Null";
			if (!(Quiet && type == LogType.Log))
			{
				lock (Output)
				{
					Output.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
				}
			}
			// The log callback always gets an empty stack trace here, where Unity passes the trace
			// of the logging call.
			Application.CallLogCallback(text, "", type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write(LogType.Assert, "Assertion failed");
			}
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
			{
				Write(LogType.Assert, message);
			}
		}
	}

	/// <summary>Keys and values saved to a file under persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_Path;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values == null || s_Path != path)
				{
					s_Path = path;
					s_Values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return s_Values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Dictionary<string, string> values = Values;
			File.WriteAllLines(s_Path, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)), Encoding.UTF8);
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Each Set and DeleteKey writes the whole file at once; Unity keeps changes in memory
			// until Save or quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class SystemInfo
	{
		/// <summary>A stable identifier of this device, kept beside the save data so that each data folder is its own device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
				if (!File.Exists(path))
				{
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(path).Trim();
			}
		}

		/// <summary>
		/// Fixed values regardless of the host machine, except processorCount, which reports the
		/// real count; Unity reads these from the device.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		public static long spaceOccupied { get; internal set; }
		public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;

		public static bool CleanCache()
		{
			spaceOccupied = 0;
			return true;
		}

		public static bool MarkAsUsed(string url, int version)
		{
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			// IsVersionCached always answers false and MarkAsUsed records nothing, so every bundle
			// counts as uncached; Unity checks its real cache.
			return false;
		}
	}

	public static class Handheld
	{
		public static bool ActivityIndicatorShown { get; private set; }

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { ActivityIndicatorShown = true; }
		public static void StopActivityIndicator() { ActivityIndicatorShown = false; }
		/// <summary>
		/// Does nothing; on a device Unity vibrates it. SetActivityIndicatorStyle likewise ignores
		/// its argument.
		/// </summary>
		public static void Vibrate() { }
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];

		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
		}

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		/// <summary>The layer of a name; a name the project has not used yet gets the next free user layer.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (s_Names)
			{
				int i = Array.IndexOf(s_Names, layerName);
				if (i >= 0)
				{
					return i;
				}
				// Unity returns -1 for a name not set up in the project; this stub instead claims
				// the first unused slot from 8, the first user layer.
				for (int j = 8; j < 32; j++)
				{
					if (s_Names[j] == null)
					{
						s_Names[j] = layerName;
						return j;
					}
				}
			}
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
				{
					mask |= 1 << l;
				}
			}
			return mask;
		}
	}
}

namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
		public static bool enabled { get; set; }
	}
}
