/*
 * Static lookups over the loader singletons, fetched by passing the name GetInstance to
 * MyRefretion.MethodInvoke. GetAll and table first try the extension table of the JsonData loader,
 * reading its values as T, and fall back to the loader whose main table holds T. The remaining
 * helpers turn JSON arrays into dictionaries and arrays of the string values under chosen keys.
 * ISettingGetter<T> fixes the loader type to JsonData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// 設定類のゲッター
/// </summary>
public class ISettingGetter<T> : ISettingGetter<JsonData, T> where T : class, new()
{
	
}


/// <summary>
/// 設定類のゲッター
/// </summary>
public class ISettingGetter<TloaderJson, T> : ILoadJsonsUserConverter
	where TloaderJson : JsonData, new()
	where T : class, new()
{


	public static Dictionary<string, T> GetAll ()
	{
		var ret = new Dictionary<string, T> ();
		var json = MyRefretion.MethodInvoke<ILoadJsonUserDefault<TloaderJson>> ("GetInstance");
		if (json != null) {
			ret = json.GetAll<T> ();
			// Only an empty extension table falls back; entries that are not T come back as null
			// values.
			if (ret.Count > 0) {
				return ret;
			}
		}

		var instance = MyRefretion.MethodInvoke<ILoadJsonUserDefault<T>> ("GetInstance");
		if (instance != null) {
			ret = instance.GetAll ();
			if (ret.Count > 0) {
				return ret;
			}
		}
		
		return ret;
	}
	
	public static T table (string index)
	{
		// With neither loader present, this new T is returned. When the JsonData loader misses,
		// setting becomes null and stays so unless the T loader has the index, and that loader's
		// Get throws on a missing one.
		T setting = new T ();

		var json = MyRefretion.MethodInvoke<ILoadJsonUserDefault<TloaderJson>> ("GetInstance");
		if (json != null) {
			setting = json.Get<T> (index);
			if (setting != null) {
				return setting;
			}
		}
		
		var instance = MyRefretion.MethodInvoke<ILoadJsonUserDefault<T>> ("GetInstance");
		if (instance != null) {
			setting = instance.Get (index);
			if (setting != null) {
				return setting;
			}
		}

		return setting;
	}


	/// <summary>
	/// JSONローダーが持っているテーブルではなく、index指定で作成し他テーブルからテーブル要求する。
	/// </summary>
	/// <returns>The table.</returns>
	/// <param name="index">Index.</param>
	public static Ttype table<Ttype> (string index) where Ttype : class
	{

		var instance = MyRefretion.MethodInvoke<ILoadJsonUserDefault<Ttype>> ("GetInstance");
		if (instance != null) {
			return instance.Get<Ttype> (index);
		}
		
		return null;
		
	}

	/// <summary>
	/// JSONローダーが持っているテーブルではなく、index指定で作成し他テーブルからテーブル要求する。
	/// JSON形式で返す
	/// </summary>
	public static JsonData jsonMulti<T0> (string index, string key) where T0 : JsonData
	{
		return ILoadJsonUserDefault<T0>.GetInstance ().Get<JsonData> (index) [key];
	}
	///<summary>
	///	JSONローダーが持っているテーブルではなく、index指定で作成しているテーブルからテーブル要求する。
	///	JSON形式で返す
	///</summary>
	public static JsonData json (string index)
	{
		return table<JsonData> (index);
	}

	/// <summary>
	/// JSONから多次元配列を作る
	/// </summary>
	/// <param name="val">Value.</param>
	/// <param name="keys">Keys.</param>
	public static Dictionary<object, object[]> jsonToMultiArray (JsonData val, string[] keys)
	{
		Dictionary<object, object[]> dic = new Dictionary<object, object[]> ();
		if (val.Count > 0 && val.IsArray) {
			for (int i = 0; i < val.Count; i++) {
				// Keys are the running count boxed as int, so a two-element array gives keys 0 and
				// 1.
				dic.Add (dic.Count(), jsonToArray (val [i], keys));
			}
		}
		
		return dic;
	}



	/// <summary>
	/// JSON配列から、指定の配列順のディクショナリを作成
	/// </summary>
	/// <returns>The to dictionary.</returns>
	/// <param name="val">Value.</param>
	/// <param name="keys">Keys.</param>
	public static Dictionary<object, object> jsonToDictionary (JsonData val, string[] keys)
	{
		if (val.Count > 0) {
			var result = new Dictionary<object, object> ();
			foreach (string key in keys) {
				// Each named key must exist and hold a JSON string, or the lookup or the cast
				// throws.
				result.Add (key, (string)val [key]);
			}
			return result;
		}
		// An empty JSON value yields null, which jsonToArray turns into an empty array.
		return null;
	}
	
	/// <summary>
	/// Jsons to array.
	/// </summary>
	/// <returns>The to array.</returns>
	/// <param name="val">Value.</param>
	/// <param name="keys">Keys.</param>
	public static object[] jsonToArray (JsonData val, string[] keys)
	{
		var dic = jsonToDictionary (val, keys);
		return dic == null ? new object[0] : dic.Values.ToArray ();
	}
}
