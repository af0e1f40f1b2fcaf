/*
 * Caches message tables by name in a singleton, creating a Message_ja lazily on first use. Static
 * getters pick the table from a transform's URI parent. They take the key as given, or build it
 * from the caller's class and method. Lookup failures are logged and returned as "..." instead of
 * thrown.
 */
using UnityEngine;
using System.Collections; // IEnumerator
using System.Collections.Generic;
using System; 
public class Messages: Singleton<Messages>{
	private static readonly string COMMON = "BackGroundFrame";
	private Dictionary<string, ILanguage> message_tables = new Dictionary<string, ILanguage>();

	/// <summary>
	/// The caller's message ("Class.Method"), with any arguments filling {0}, {1}...; with none
	/// the text is returned as it is.
	/// </summary>
	public static string get(Transform current_location_transform, params object[] args)
	{
		string text = get_from_frame_index(current_location_transform, 1);
		return args.Length == 0 ? text : string.Format(text, args);
	}

	/// <summary>
	/// A single non-string argument binds here, while a single string binds to the key overload
	/// below, so get(t, "Name") looks up key "Name" instead of formatting.
	/// </summary>
	public static string get(Transform current_location_transform, object arg)
	{
		return string.Format(get_from_frame_index(current_location_transform, 1), arg);
	}

	/// <summary>
	/// The message with this key, as it is.
	/// </summary>
	public static string get(Transform current_location_transform, string index)
	{
		return get_from_index_name(current_location_transform, index);
	}

	public static string get(Transform current_location_transform, int index, object[] args)
	{
		// Passing index+1 makes index 0 match the one-argument overloads, which pass 1.
		return string.Format(get_from_frame_index(current_location_transform, index+1), args);
	}

	public static string get(Transform current_location_transform, string index, params object[] args)
	{
		return string.Format(get_from_index_name(current_location_transform, index), args);
	}

	public static ILanguage table()
	{
		return Messages.table(COMMON);
	}
	public static ILanguage table(string name)
	{
		return Messages.GetInstance().getTable(name);
	}
	public static bool isLoaded(string name)
	{
		return Messages.GetInstance().getTable(name).isLoaded();
	}
	private static string get_from_index_name(Transform current_location_transform, string name)
	{
		try
		{
			string nodeList;
			// An empty trim array trims whitespace at both ends.
			nodeList = Messages.table(LoadUri.getUriParent(current_location_transform)).get(name).TrimStart(new Char[0]).TrimEnd(new Char[0]);
			return nodeList;
		}
		catch (Exception e)
		{
			Debug.LogError("Exception! *******************\n{0}", e );
			return "...";
		}
	}
	private static string get_from_frame_index(Transform current_location_transform, int index =0)

	{
		// Adds one more to the index, so the overloads that pass 1 hand 2 to MyRefretion.
		return get_from_index_name(current_location_transform, MyRefretion.className(index+1)+ "." + MyRefretion.methodName(index+1));
	}

	private ILanguage getTable(string name)
	{
		if(!this.message_tables.ContainsKey(name))
		{
			this.message_tables.Add(name, new Message_ja(name));
		}
		return this.message_tables[name];
	}

	public static void setTable(string name, ILanguage instance)
	{

		// A name already present keeps its old table; the new instance is neither stored nor
		// destroyed.
		if(!Messages.GetInstance().message_tables.ContainsKey(name))
		{
			Messages.GetInstance().message_tables.Add(name, instance);
		}

		
	}

	public static void Remove(string name)
	{

		if(Messages.GetInstance().message_tables.ContainsKey(name))
		{
			Messages.GetInstance().message_tables[name].Destroy();
			Messages.GetInstance().message_tables.Remove(name);
		}

		
	}
}
