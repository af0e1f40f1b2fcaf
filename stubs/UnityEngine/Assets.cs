// Stand-in for the Unity engine's assets: TextAsset, AssetBundle and Resources, read from the plain view format.
//
// View format (an XML file; a bundle "X.unity3d" or a Resources "path.xml"):
//   <AssetBundle>                                 root of a bundle; a Resources prefab file holds one <GameObject> as its root
//     <GameObject name="Title" active="false" layer="UINGUI" tag="" position="0,0,0" scale="1,1,1" rotation="0,0,0">
//       <UILabel text="..." color="1,1,1,1"/>     a component, by class name; attributes set its fields or properties
//       <UIButton tweenTarget="@Background"/>     "@path" refers to an object under the prefab's root ("@" alone is the root)
//       <GameObject name="child"/>                children nest
//     </GameObject>
//     <TextAsset name="Message_X"><![CDATA[...]]></TextAsset>
//   </AssetBundle>
// Art (sprites, textures, sounds, fonts, materials, clips) is not here: asking for one by type gives a blank placeholder of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal static TextAsset FromBytes(string name, byte[] bytes)
		{
			return new TextAsset { name = name, m_Bytes = bytes };
		}

		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		Object m_MainAsset;
		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

		AssetBundle()
		{
		}

		internal static AssetBundle FromBytes(byte[] bytes, string name)
		{
			string xml = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
			var bundle = new AssetBundle { name = name };
			XElement root;
			try
			{
				root = XDocument.Parse(xml).Root;
			}
			catch (Exception e)
			{
				Debug.LogError("AssetBundle " + name + " is not in the view format: " + e.Message);
				return null;
			}
			foreach (XElement e in root.Name.LocalName == "AssetBundle" ? root.Elements() : new[] { root })
			{
				Object asset = ViewFormat.ReadAsset(e);
				if (asset != null)
				{
					bundle.m_Assets[asset.name] = asset;
					if (bundle.m_MainAsset == null)
					{
						bundle.m_MainAsset = asset;
					}
				}
			}
			s_Loaded.Add(bundle);
			return bundle;
		}

		public Object mainAsset
		{
			get { return m_MainAsset; }
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)) : null;
		}

		/// <summary>
		/// The bundle is read at once and the request already holds it when returned, where Unity
		/// fills it in over later frames.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = binary != null ? FromBytes(binary, "memory") : null };
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			return FromBytes(binary, "memory");
		}

		public bool Contains(string name)
		{
			return m_Assets.ContainsKey(name);
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		/// <summary>
		/// A name that is not in the bundle gives a blank placeholder when an art type is asked
		/// for, where Unity gives null; other types still give null.
		/// </summary>
		public Object Load(string name, Type type)
		{
			if (m_Destroyed || name == null)
			{
				return null;
			}
			string key = Path.GetFileNameWithoutExtension(name);
			if (m_Assets.TryGetValue(name, out Object found) || m_Assets.TryGetValue(key, out found))
			{
				if (type == null || type.IsInstanceOfType(found))
				{
					return found;
				}
				if (found is GameObject go && typeof(Component).IsAssignableFrom(type))
				{
					return go.GetComponent(type);
				}
			}
			return ViewFormat.Placeholder(key, type);
		}

		public T Load<T>(string name) where T : Object
		{
			return (T)Load(name, typeof(T));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)Load(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			return Load(name, type);
		}

		/// <summary>
		/// The asset is loaded at once, so the request already holds it when returned, where Unity
		/// finishes loading in later frames.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name, type) };
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return LoadAsync(name, type);
		}

		public Object[] LoadAll()
		{
			return m_Assets.Values.ToArray();
		}

		public Object[] LoadAll(Type type)
		{
			return m_Assets.Values.Where(type.IsInstanceOfType).ToArray();
		}

		public string[] GetAllAssetNames()
		{
			return m_Assets.Keys.ToArray();
		}

		/// <summary>
		/// The argument is ignored: nothing loaded from the bundle is destroyed even when it is
		/// true, unlike Unity.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			s_Loaded.Remove(this);
			m_Destroyed = true;
		}
	}

	public static class Resources
	{
		/// <summary>The folder that stands for the game's Resources folders.</summary>
		public static string rootPath = Path.Combine(Directory.GetCurrentDirectory(), "Resources");

		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// A path with no matching file gives a blank placeholder when an art type is asked for,
		/// where Unity gives null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && cached)
			{
				return cached;
			}
			Object found = null;
			string basePath = Path.Combine(rootPath, path);
			if (!typeof(TextAsset).IsAssignableFrom(type) && File.Exists(basePath + ".xml"))
			{
				XElement root = XDocument.Parse(File.ReadAllText(basePath + ".xml")).Root;
				found = root.Name.LocalName == "GameObject" ? ViewFormat.ReadAsset(root) : null;
			}
			if (found == null && (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type)))
			{
				foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes", ".csv" })
				{
					if (File.Exists(basePath + ext))
					{
						found = TextAsset.FromBytes(Path.GetFileName(path), File.ReadAllBytes(basePath + ext));
						break;
					}
				}
			}
			if (found is GameObject go && typeof(Component).IsAssignableFrom(type))
			{
				found = go.GetComponent(type);
			}
			found = found ?? ViewFormat.Placeholder(Path.GetFileName(path), type);
			if (found != null)
			{
				s_Cache[key] = found;
			}
			return found;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest { asset = Load(path) };
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { asset = Load(path, type) };
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(rootPath, path);
			if (!Directory.Exists(dir))
			{
				return new Object[0];
			}
			return Directory.GetFiles(dir).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance)).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Does nothing, where Unity frees the asset's loaded data.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>
		/// Nothing is unloaded and the operation is only a fresh AsyncOperation, where Unity frees
		/// the assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	/// <summary>Reads the plain view format into prefabs (GameObjects kept outside the scene) and text assets.</summary>
	public static class ViewFormat
	{
		static readonly Type[] s_ArtTypes = { typeof(Texture), typeof(Sprite), typeof(AudioClip), typeof(Font), typeof(Material), typeof(AnimationClip), typeof(Shader), typeof(Mesh), typeof(RuntimeAnimatorController) };

		/// <summary>A blank asset of an art type, or null for any other type.</summary>
		public static Object Placeholder(string name, Type type)
		{
			if (type == null || type == typeof(Object) || !s_ArtTypes.Any(t => t.IsAssignableFrom(type)) || type.IsAbstract)
			{
				return null;
			}
			Object o;
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				o = new Texture2D(2, 2);
			}
			else if (type == typeof(Material))
			{
				o = new Material((Shader)null);
			}
			else
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			o.name = name;
			return o;
		}

		public static Object ReadAsset(XElement e)
		{
			string name = (string)e.Attribute("name") ?? "";
			switch (e.Name.LocalName)
			{
				case "GameObject":
					return ReadPrefab(e);
				case "TextAsset":
					return TextAsset.FromBytes(name, Encoding.UTF8.GetBytes(e.Value));
				default:
					Type t = TypeResolver.Find(e.Name.LocalName);
					return t != null ? Placeholder(name, t) : null;
			}
		}

		/// <summary>Builds a prefab: a hierarchy outside the scene that only Instantiate brings in.</summary>
		public static GameObject ReadPrefab(XElement e)
		{
			var pending = new List<KeyValuePair<Action<GameObject>, string>>();
			GameObject root = Build(e, null, pending);
			foreach (KeyValuePair<Action<GameObject>, string> p in pending)
			{
				p.Key(root);
			}
			return root;
		}

		static GameObject Build(XElement e, Transform parent, List<KeyValuePair<Action<GameObject>, string>> pending)
		{
			var go = new GameObject((string)e.Attribute("name") ?? "GameObject", true);
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (XAttribute a in e.Attributes())
			{
				switch (a.Name.LocalName)
				{
					case "active":
						go.m_ActiveSelf = bool.Parse(a.Value);
						break;
					case "layer":
						go.layer = int.TryParse(a.Value, out int l) ? l : LayerMask.NameToLayer(a.Value);
						break;
					case "tag":
						go.tag = a.Value;
						break;
					case "position":
						go.transform.localPosition = (Vector3)Convert(a.Value, typeof(Vector3));
						break;
					case "scale":
						go.transform.localScale = (Vector3)Convert(a.Value, typeof(Vector3));
						break;
					case "rotation":
						go.transform.localEulerAngles = (Vector3)Convert(a.Value, typeof(Vector3));
						break;
				}
			}
			foreach (XElement c in e.Elements())
			{
				if (c.Name.LocalName == "GameObject")
				{
					Build(c, go.transform, pending);
					continue;
				}
				Type type = TypeResolver.Find(c.Name.LocalName);
				if (type == null || !typeof(Component).IsAssignableFrom(type))
				{
					throw new FormatException("View format: no component class named " + c.Name.LocalName);
				}
				Component comp = go.AddComponent(type);
				foreach (XAttribute a in c.Attributes())
				{
					SetMember(comp, a.Name.LocalName, a.Value, pending);
				}
			}
			return go;
		}

		static void SetMember(Component comp, string member, string value, List<KeyValuePair<Action<GameObject>, string>> pending)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
			Type t = comp.GetType();
			PropertyInfo p = t.GetProperty(member, flags);
			FieldInfo f = p == null || !p.CanWrite ? t.GetField(member, flags) : null;
			// A script field that hides an engine property (a field "name") is what Unity serializes.
			FieldInfo hiding = p != null ? t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (hiding != null && hiding.DeclaringType.IsSubclassOf(p.DeclaringType)) { f = hiding; p = null; }
			if ((p == null || !p.CanWrite) && f == null)
			{
				throw new FormatException("View format: " + t.Name + " has no member " + member);
			}
			Type memberType = f != null ? f.FieldType : p.PropertyType;
			Action<object> set = v => { if (f != null) f.SetValue(comp, v); else p.SetValue(comp, v); };
			if (value.StartsWith("@") && typeof(Object).IsAssignableFrom(memberType))
			{
				string path = value.Substring(1);
				pending.Add(new KeyValuePair<Action<GameObject>, string>(root =>
				{
					Transform target = path.Length == 0 ? root.transform : root.transform.Find(path);
					if (target == null)
					{
						throw new FormatException("View format: no object at " + value + " under " + root.name);
					}
					set(memberType == typeof(GameObject) ? target.gameObject : memberType == typeof(Transform) ? (object)target : target.gameObject.GetComponent(memberType));
				}, value));
				return;
			}
			set(Convert(value, memberType));
		}

		/// <summary>Turns an attribute's text into a value of the member's type.</summary>
		public static object Convert(string value, Type type)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			Func<float[]> floats = () => value.Split(',').Select(s => float.Parse(s.Trim(), ci)).ToArray();
			if (type == typeof(string)) return value;
			if (type == typeof(bool)) return bool.Parse(value);
			if (type == typeof(int)) return int.Parse(value, ci);
			if (type == typeof(float)) return float.Parse(value, ci);
			if (type == typeof(double)) return double.Parse(value, ci);
			if (type == typeof(long)) return long.Parse(value, ci);
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type == typeof(Vector2)) { float[] v = floats(); return new Vector2(v[0], v[1]); }
			if (type == typeof(Vector3)) { float[] v = floats(); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f); }
			if (type == typeof(Vector4)) { float[] v = floats(); return new Vector4(v[0], v[1], v[2], v.Length > 3 ? v[3] : 0f); }
			if (type == typeof(Rect)) { float[] v = floats(); return new Rect(v[0], v[1], v[2], v[3]); }
			if (type == typeof(Color) || type == typeof(Color32))
			{
				Color c;
				if (value.StartsWith("#"))
				{
					string hex = value.Substring(1);
					Func<int, float> ch = i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f;
					c = new Color(ch(0), ch(2), ch(4), hex.Length >= 8 ? ch(6) : 1f);
				}
				else
				{
					float[] v = floats();
					c = new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
				}
				return type == typeof(Color) ? (object)c : (Color32)c;
			}
			if (type == typeof(string[])) return value.Split('|');
			if (type == typeof(List<string>)) return value.Split('|').ToList();
			if (typeof(Object).IsAssignableFrom(type)) return Placeholder(value, type);
			throw new FormatException("View format: cannot read '" + value + "' as " + type.Name);
		}
	}
}
