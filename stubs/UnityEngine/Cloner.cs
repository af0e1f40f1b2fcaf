// Stand-in for the Unity engine's Instantiate: a deep copy of a hierarchy with its components' fields, references inside the copy pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly HashSet<string> s_StubAssemblies = new HashSet<string> { "UnityEngine", "NGUI", "Plugins" };

		public static Object Clone(Object original, Transform parent)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject go)
			{
				return CloneHierarchy(go, parent);
			}
			if (original is Component c)
			{
				GameObject copy = CloneHierarchy(c.gameObject, parent, out Dictionary<object, object> map);
				return (Object)map[c];
			}
			return original.CloneAsset();
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent)
		{
			return CloneHierarchy(src, parent, out _);
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyStructure(src, null, map);
			root.name = src.name + "(Clone)";
			if (parent != null)
			{
				root.transform.SetParentSilently(parent);
				root.transform.localPosition = src.transform.localPosition;
				root.transform.localRotation = src.transform.localRotation;
			}
			else
			{
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
			}
			root.transform.localScale = src.transform.localScale;
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, pair.Value, from.GetType(), map);
				}
			}
			PlayerLoop.OnInstantiated(root);
			return root;
		}

		static GameObject CopyStructure(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				if (c is Behaviour b)
				{
					((Behaviour)copy).SetEnabledSilently(b.enabled);
				}
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
			{
				if (!child.m_GameObject.m_Destroyed)
				{
					CopyStructure(child.m_GameObject, go.transform, map);
				}
			}
			// Only the root goes into the scene; the copy was made outside it so that no callback ran half-built.
			go.m_IsAsset = false;
			if (parent == null)
			{
				PlayerLoop.AddRoot(go);
			}
			return go;
		}

		static bool IsStub(Type t)
		{
			return s_StubAssemblies.Contains(t.Assembly.GetName().Name);
		}

		/// <summary>Copies the fields Unity would serialize (public or [SerializeField]; every field of a stand-in type).</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
				{
					continue;
				}
				bool stub = IsStub(t);
				foreach (FieldInfo f in t.GetFields(InstanceFields))
				{
					if (f.IsNotSerialized || f.IsLiteral)
					{
						continue;
					}
					if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
					{
						continue;
					}
					object value = f.GetValue(from);
					if (!stub && !Serializable(f.FieldType))
					{
						continue;
					}
					f.SetValue(to, CopyValue(value, map, stub, 0));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Serializable(t.GetGenericArguments()[0]);
			}
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>
		/// A plain object met twice in one copy gets a single shared copy, an object nested more
		/// than eight levels down is shared with the original, and dictionaries are copied; Unity's
		/// serializer gives each field its own copy and does not copy dictionaries, so such fields
		/// keep the value the new component's initializer gave.
		/// </summary>
		static object CopyValue(object value, Dictionary<object, object> map, bool stub, int depth)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string || value is Delegate || depth > 8)
			{
				return value;
			}
			if (map.TryGetValue(value, out object done))
			{
				return done;
			}
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = copy;
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CopyValue(a.GetValue(i), map, stub, depth + 1), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object e in (IList)value)
				{
					copy.Add(CopyValue(e, map, stub, depth + 1));
				}
				return copy;
			}
			if (value is IDictionary dict)
			{
				var copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in dict)
				{
					copy[e.Key] = CopyValue(e.Value, map, stub, depth + 1);
				}
				return copy;
			}
			if (!stub && !IsStub(t) && !t.IsSerializable)
			{
				return value;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
			{
				return value;
			}
			object obj = RuntimeHelpers.GetUninitializedObject(t);
			map[value] = obj;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(InstanceFields))
				{
					if (!f.IsLiteral)
					{
						f.SetValue(obj, CopyValue(f.GetValue(value), map, stub, depth + 1));
					}
				}
			}
			return obj;
		}
	}
}
