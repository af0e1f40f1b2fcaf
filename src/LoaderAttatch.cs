using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// Keeps the XML configurations (prefab layouts, parts, messages, bundle lists) by key, one loader
/// object each, and starts the prefab loaders that build objects from them.
/// </summary>
public class LoaderAttatch
{
	private static Dictionary<string, ILoadXmlUser> configs = new Dictionary<string, ILoadXmlUser>();
	/// <summary>A location's object name → its configuration key, where they differ (VSequence → VSequence_0101001).</summary>
	private static Dictionary<string, string> aliases = new Dictionary<string, string>();
	private static GameObject holder;

	/// <summary>
	/// The loader for a configuration key, on an object of its own; the caller starts it with Load.
	/// A key already held keeps its loader.
	/// </summary>
	public static ILoadXmlUser setConfig<TXmlUser>(string key) where TXmlUser : ILoadXmlUser
	{
		ILoadXmlUser loader;
		if (configs.TryGetValue(key, out loader) && loader != null && loader is TXmlUser)
		{
			return loader;
		}
		if (holder == null)
		{
			holder = new GameObject(":LoaderAttatch");
			UnityEngine.Object.DontDestroyOnLoad(holder);
		}
		// ":" keeps the holder's objects apart from the screens of the same name (GameObject.Find("QuestMainMenu")).
		var go = new GameObject(":" + key);
		go.transform.parent = holder.transform;
		loader = go.AddComponent<TXmlUser>();
		configs[key] = loader;
		return loader;
	}

	/// <summary>The loaded document of a key, or null while it loads, after an error, or when there is none.</summary>
	public static XmlDocument getConfigData(string key)
	{
		ILoadXmlUser loader;
		string alias;
		if (key != null && !configs.ContainsKey(key) && aliases.TryGetValue(key, out alias))
		{
			key = alias;
		}
		if (key == null || !configs.TryGetValue(key, out loader) || loader == null || !loader.isLoaded() || loader.error != null)
		{
			return null;
		}
		return loader.data;
	}

	public static void RemoveConfig(string key)
	{
		ILoadXmlUser loader;
		string alias;
		if (key != null && aliases.TryGetValue(key, out alias))
		{
			aliases.Remove(key);
			RemoveConfig(alias);
		}
		if (key != null && configs.TryGetValue(key, out loader))
		{
			configs.Remove(key);
			if (loader != null)
			{
				UnityEngine.Object.Destroy(loader.gameObject);
			}
		}
	}

	/// <summary>True when no configuration that has been asked for is still loading.</summary>
	public static bool checkConfigReady<T>(T target)
	{
		return configs.Values.All(c => c == null || !c.isStarted() || c.isLoaded());
	}

	/// <summary>
	/// Loads the location's configuration with the given setting type, then builds its prefab tree
	/// under the location object and runs its post action.
	/// </summary>
	public static void CreateAutoComponentObject_AfterLoadConfigure<Tprefabsetting>(GameObject go, ILocationEntity location) where Tprefabsetting : ILoadXmlUser
	{
		string name = location.AutoComponentName();
		Action build = () =>
		{
			if ((UnityEngine.Object)location == null)
			{
				return;
			}
			if (name != null && getConfigData(name) != null)
			{
				CreateAutoComponentObject(go);
			}
			location.isAutoComponentStarted = true;
			location.AutoComponentPostAction();
		};
		if (name == null)
		{
			build();
			return;
		}
		if (name != go.name)
		{
			// The prefab tree looks its configuration up by the root object's name.
			aliases[go.name] = name;
		}
		ILoadXmlUser loader = setConfig<Tprefabsetting>(name).Load(name);
		QueboxCollection.createQueboxAndAddQue("LoaderAttatch." + go.GetHashCode(), () => loader == null || loader.isLoaded(), build);
	}

	/// <summary>
	/// A child object that builds the prefabs the configuration lists for the target's path; with
	/// isLoad false the child is left empty.
	/// </summary>
	public static GameObject CreateAutoComponentObject(GameObject target, bool isLoad = true)
	{
		var child = new GameObject(LoaderSetting.prefab);
		child.transform.parent = target.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		child.layer = target.layer;
		if (isLoad)
		{
			child.AddComponent<LoadPrefabs>();
		}
		return child;
	}

	/// <summary>A child prefab loader that builds the content with this id instead of the target's path.</summary>
	public static LoadPrefabs CreateAutoComponentObjectFromIndex(GameObject target, string index)
	{
		return CreateAutoComponentObject(target).GetComponent<LoadPrefabs>().setChildnodeFromIndex(index);
	}

	/// <summary>Adds the loaders that LoaderSetting.AttatchActions names to the object's tagged children, when that is in use.</summary>
	public static void AutoComponent(GameObject go)
	{
		if (!LoaderSetting.AttatchActionsUse || go == null)
		{
			return;
		}
		foreach (Transform child in go.transform)
		{
			Type type;
			if (LoaderSetting.AttatchActions.TryGetValue(child.name, out type) && child.GetComponent(type) == null)
			{
				child.gameObject.AddComponent(type);
			}
		}
	}

	public static void Reset()
	{
		foreach (var loader in configs.Values)
		{
			if (loader != null)
			{
				UnityEngine.Object.Destroy(loader.gameObject);
			}
		}
		configs.Clear();
	}
}
