/*
 * Keeps one JSON-loaded table per type T as a Unity component, reachable through a static instance
 * that Awake sets and Reset clears. Start empties the extension table and, when the main table is
 * still empty, calls Load. Load asks the inherited loader for a T[] through LoadJsons, at the path
 * built from T's type name. The loaded array comes back through setParams, which files each
 * element in data under its index or its array position. A second table, data_object_type, holds
 * values of other types for the generic Get and GetAll, and AddJsonData swaps in a whole new data
 * table parsed from JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 使用するユーザー独自クラスは<ISetting を継承する必要があります。
/// </summary>
public class ILoadJsonUserDefault<T> : ILoadStreamUser where T : class
{
	protected static ILoadJsonUserDefault<T> instance;
	//	データテーブル
	protected Dictionary<string, T> data = new Dictionary<string, T> ();

	//	加工されているデータ数
	public int data_object_type_count = 0;
	//	データテーブル
	protected Dictionary<string, object> data_object_type = new Dictionary<string, object> ();

	//	加工されているデータ数
	public int data_count = 0;
	/// <summary>
	/// 読み込んだStreamAssetsのテキスト
	/// </summary>
	public string text;

	
	/// <summary>
	/// Static per closed generic type, so every table of the same T shares it.
	/// </summary>
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.Json;

	public static ILoadJsonUserDefault<T> GetInstance ()
	{
		return instance;
	}

	public static void Reset ()
	{
		instance = null;
	}

	#region [virtual methods]

	/// <summary>
	/// Gets my name of the API.
	/// </summary>
	/// <returns>The my API name.</returns>
	public virtual string getMyApiName ()
	{
		return typeof(T).ToString();
	}

	/// <summary>
	/// APIが渡す名称を渡します。
	/// </summary>
	public virtual string getApiName ()
	{
		return LoaderSetting_Method.getApiPath (getMyApiName (), mytype);
	}

	public override LoaderSetting.pathType getStreamType ()
	{
		return mytype;
	}

	/// <summary>
	/// 1個返す
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="index">Index.</param>
	public virtual T Get (string index)
	{
		// Throws KeyNotFoundException for an unknown index, unlike Get<Tr>, which returns null.
		return data [index];
	}

	/// <summary>
	/// 全部返す
	/// </summary>
	/// <returns>The data.</returns>
	public virtual Dictionary<string, T> GetAll ()
	{
		return data;
	}

	/// <summary>
	/// 1個返す（拡張仕様はJSONOBJECT)
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="index">Index.</param>
	public virtual Tr Get<Tr> (string index) where Tr : class
	{
		if (data_object_type.ContainsKey (index)) {
			return data_object_type [index] as Tr;
		} else {
			return null;
		}
	}

	/// <summary>
	/// 全部返す(拡張仕様はJSONOBJECT)
	/// </summary>
	/// <returns>The data.</returns>
	public virtual Dictionary<string, Tr> GetAll<Tr> () where Tr : class
	{
		var result = new Dictionary<string, Tr> ();
		foreach (KeyValuePair<string, object> item in data_object_type) {
			// A value that is not a Tr is added as null, not skipped.
			result.Add (item.Key, item.Value as Tr);
		}
		return result;
	}

	public void Add (string k, T v)
	{
		if (k == null) {
			return;
		}
		// The first value for a key wins; later ones are dropped without being counted.
		if (!data.ContainsKey (k)) {
			data [k] = v as T;
			data_count++;
		}
	}

	/// <summary>
	/// T以外を追加する
	/// </summary>
	/// <param name="k">K.</param>
	/// <param name="v">V.</param>
	public void Add<Ttarget> (string k, Ttarget v)
	{
		if (k == null) {
			return;
		}
		if (!data_object_type.ContainsKey (k)) {
			data_object_type [k] = v;
			data_object_type_count++;
		}
	}

	/// <summary>
	/// JSON から 汎用テーブルオブジェクト作成に　setParamsで呼び出される
	/// 使用するユーザー独自クラスは最低でも index を必要とする
	/// </summary>
	protected virtual void setParamExtension (ref ISetting val)
	{
	}

	#endregion

	#region [Inherited methods]
	public override void setParams<Tresult> (Tresult val)
	{
		if (!isLoaded ()) {
			// 	ロードしていなかったらテーブルに追加する
			int i = 0;
			foreach (T tmp in val as T[]) {
				ISetting isett = tmp as ISetting;

				setParamExtension (ref isett);

				// Example: elements 0 and 2 with a null index get keys "0" and "2"; since i counts
				// every element, such a key can clash with an explicit index, and Add then keeps
				// the earlier one.
				Add (isett.index != null ? isett.index : i.ToString (), isett as T);

				i++;
			}


		}
		base.setParams (val);
	}
	// Awake関数
	void Awake ()
	{
		instance = this;
		
	}

	// Start関数

	void Start ()
	{
		//	拡張テーブルはクリアする
		data_object_type.Clear ();
		// A table that is already filled is reused, so Load is skipped.
		if (data.Count == 0) {
			data.Clear ();
			Load ();
		} else {
			Debug.Log ("use cache as '{0}'", typeof(T));
		}

	}
	

	
	public override void Load ()
	{
		Load<T[], LoadJsons> (getApiName ());
	}
	#endregion


	public void AddJsonData (JsonData json, string key)
	{
		T[] all = null;
		try
		{
			all = JsonMapper.ToObject<T[]> (json [key].ToJson ());
		} catch (Exception)
		{
			Debug.LogError ("AddJsonData no json key {0}", key);
			return;
		}

		Dictionary<string, T> tmp = new Dictionary<string, T> ();
		foreach (T data in all) {
			ISetting iset = data as ISetting;
			// A later element with the same index overwrites an earlier one, and a null index
			// makes the dictionary throw.
			tmp [iset.index] = data;
		}

		AddData (tmp);
	}

	/// <summary>
	/// URLで取得したJSON文字列からテーブルを追加する
	/// </summary>
	/// <param name="json">Json.</param>
	public void AddJsonData (string json)
	{
		T[] all = null;
		try
		{
			all = JsonMapper.ToObject<T[]> (json);
		} catch (Exception e)
		{
			Debug.LogError ("AddJsonData exception {0}", e);
			return;
		}

		Dictionary<string, T> tmp = new Dictionary<string, T> ();
		foreach (T data in all) {
			ISetting iset = data as ISetting;
			tmp [iset.index] = data;
		}

		AddData (tmp);
	}

	/// <summary>
	/// 再構築
	/// </summary>
	/// <param name="d">D.</param>
	protected void AddData (Dictionary<string, T> d)
	{
		// Clear empties the old dictionary object itself, so a dictionary taken earlier from
		// GetAll ends up empty.
		data.Clear ();
		data = d;
	}
}
