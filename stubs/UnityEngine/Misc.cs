// Stand-in for the Unity engine's immediate-mode GUI and gizmos (debug overlays that draw nothing), the Android Java bridge
// (no Java VM: calls answer null or the neutral value), and scene management (there are no scenes to load).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public sealed class Event
	{
		public static Event current { get; set; }
		public EventType type { get; set; } = EventType.Layout;
		public Vector2 mousePosition { get; set; }
		public KeyCode keyCode { get; set; }
	}

	public class GUIContent
	{
		public string text;
		public string tooltip;
		public Texture image;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public bool richText;

		public GUIStyle()
		{
		}

		/// <summary>
		/// Unlike Unity, whose copy constructor copies every setting, this stub copies only
		/// fontSize and wordWrap, so richText resets to false.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}

		/// <summary>
		/// Unity measures text with the style's font; this stub estimates it instead, with a
		/// default size of 12 and 0.6 of the size per character. For example, "abc" at fontSize 0
		/// gives 3 × 12 × 0.6 = 21.6 wide and 14.4 high.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 12;
			return new Vector2((content?.text?.Length ?? 0) * size * 0.6f, size * 1.2f);
		}
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static string tooltip { get; set; } = "";
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
		public static string TextField(Rect position, string text) { return text; }
		/// <summary>
		/// Unity calls func to draw the window's contents; this stub never calls it and returns
		/// clientRect unchanged.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return clientRect; }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params object[] options) { }
		public static bool Button(string text, params object[] options) { return false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public delegate void AndroidJavaRunnable();

	/// <summary>
	/// An object on the Java side of the device. There is no Java VM here: this models the few
	/// services the game asks for, as on a Wi-Fi phone with no SIM card — the activity and its
	/// services, the Wi-Fi connection's MAC address, the android_id setting, and the clipboard.
	/// Anything else answers null or the default value.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>What the game last put on the clipboard.</summary>
		public static string ClipboardText;

		readonly object m_Value;

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
		}

		AndroidJavaObject(string className, object value)
		{
			ClassName = className;
			m_Value = value;
		}

		public string ClassName { get; }

		static string DeviceHex
		{
			get { return (SystemInfo.deviceUniqueIdentifier + "000000000000").Substring(0, 12); }
		}

		/// <summary>
		/// Unity forwards these calls to Java; this stub looks up ClassName plus "." plus the
		/// member name in a fixed table, and anything not in the table gives null.
		/// </summary>
		object Answer(string methodName, object[] args)
		{
			switch (ClassName + "." + methodName)
			{
				case "activity.getSystemService":
					return new AndroidJavaObject(args.Length > 0 ? args[0] as string : null, null);
				case "activity.getContentResolver":
					return new AndroidJavaObject("contentResolver", null);
				case "wifi.getConnectionInfo":
					return new AndroidJavaObject("wifiInfo", null);
				case "wifiInfo.getMacAddress":
					string h = DeviceHex;
					return "02:" + h.Substring(2, 2) + ":" + h.Substring(4, 2) + ":" + h.Substring(6, 2) + ":" + h.Substring(8, 2) + ":" + h.Substring(10, 2);
				case "com.unity3d.player.UnityPlayer.currentActivity":
					return new AndroidJavaObject("activity", null);
				case "android.provider.Settings$Secure.getString":
					return args.Length > 1 && (args[1] as string) == "android_id" ? DeviceHex + "0000" : null;
				case "android.content.ClipData.newPlainText":
					return new AndroidJavaObject("clipData", args.Length > 1 ? args[1] : null);
				case "clipboard.setPrimaryClip":
					ClipboardText = (args.Length > 0 ? (args[0] as AndroidJavaObject)?.m_Value : null) as string;
					return null;
				case "clipboard.setText":
					ClipboardText = args.Length > 0 ? args[0] as string : null;
					return null;
				default:
					return null;
			}
		}

		static T As<T>(object value)
		{
			return value is T t ? t : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable run)
			{
				run();
				return;
			}
			Answer(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) { return As<T>(Answer(methodName, args)); }
		public T Get<T>(string fieldName) { return As<T>(Answer(fieldName, new object[0])); }
		/// <summary>
		/// Unity writes the Java field; this stub ignores the value, as SetStatic does too.
		/// </summary>
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return As<T>(Answer(fieldName, new object[0])); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Answer(methodName, args)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class iPhoneSettings
	{
		public static string systemVersion { get { return "4.4.2"; } }
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		/// <summary>
		/// Always true here, even for a Scene that was never loaded, unlike Unity.
		/// </summary>
		public bool isLoaded { get { return true; } }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_Active = new Scene { name = "Boot" };

		public static Scene GetActiveScene() { return s_Active; }

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		/// <summary>
		/// Additive mode does nothing in this stub, unlike Unity, which adds the scene.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				PlayerLoop.UnloadScene();
				s_Active = new Scene { name = sceneName };
			}
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return new AsyncOperation();
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			LoadScene(sceneName, mode);
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.UI
{
	// The engine's UI module: the game imports the namespace but uses none of its types.
	internal static class NamespaceMarker
	{
	}
}
