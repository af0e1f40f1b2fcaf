/*
 * Caches components found under GameObjects, keyed first by object and then by type name, so
 * repeated GetTemp calls skip GetComponentInChildren. The same key set also serves as the list of
 * recipients for CallSendMessage and CallBroadcastMessage. Reset and RemoveTemp drop entries so
 * that later lookups search again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectCharacterTemp : MonoBehaviour {
	public ObjectCharacterTemp() { }

	static Dictionary<GameObject, Dictionary<string, Component>> m_temp = new Dictionary<GameObject, Dictionary<string, Component>>();
	
	public static void Reset()
	{
		m_temp.Clear();
	}

	public static void RemoveTemp(GameObject obj)
	{
		if (m_temp.ContainsKey(obj))
		{
			m_temp.Remove(obj);
		}
	}

	public static void RemoveTemp<type>(GameObject obj)
	{
		if (!m_temp.ContainsKey(obj)) return;
		string typeName = typeof(type).ToString();
	
		if (m_temp[obj].ContainsKey(typeName))
		{
			m_temp[obj].Remove(typeName);
		}
	}

	/// <summary>
	/// A null result is never stored, so a missing component is searched for again on each call; a
	/// null obj returns null without touching the cache.
	/// </summary>
	public static type GetTemp<type>(GameObject obj) where type : Component
	{
		type returnObject = null;

		if (obj == null)
		{
			return returnObject;
		}

		string typeName = typeof(type).ToString();
		if (m_temp.ContainsKey(obj))
		{
			if (m_temp[obj].ContainsKey(typeName))
			{
				returnObject = (type)m_temp[obj][typeName];
			}
			else
			{
				returnObject = obj.GetComponentInChildren<type>();
				if (returnObject != null)
				{
					m_temp[obj].Add(typeName, returnObject);
				}
			}
		}
		else
		{
			returnObject = obj.GetComponentInChildren<type>();
			if (returnObject != null)
			{
				Dictionary<string, Component> c = new Dictionary<string,Component>();
				c.Add(typeName, returnObject);
				m_temp.Add(obj, c);
			}
		}

		return returnObject;
	}

	public static Dictionary<GameObject, Dictionary<string, Component>> GetAllTemp()
	{
		return m_temp;
	}

	public static bool CheckTemp(GameObject obj)
	{
		return m_temp.ContainsKey(obj);
	}

	public static void CallSendMessage(string method, object option = null, GameObject target = null)
	{
		// Keys whose GameObject was destroyed compare equal to null under Unity and are skipped;
		// target, when given, is the one object left out.
		foreach (GameObject obj in m_temp.Keys)
		{
			if (obj == null) continue;
			if (target != null && target.Equals(obj)) continue;
			if (option == null)
			{
				obj.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				obj.SendMessage(method, option, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static void CallBroadcastMessage(string method, object option = null, GameObject target = null)
	{
		foreach (GameObject obj in m_temp.Keys)
		{
			if (obj == null) continue;
			if (target != null && target.Equals(obj)) continue;

			// Unlike CallSendMessage, this also reaches every child of each cached object.
			obj.BroadcastMessage(method, option, SendMessageOptions.DontRequireReceiver);
		}
	}
} 
