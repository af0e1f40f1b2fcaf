/*
 * Keeps a list of T as one JSON array inside a TJson record, saved through the BackGroundFrame
 * save instance. read gives an empty list when nothing is stored, store replaces the whole saved
 * array, and Delete removes both the saved record and SaveGame's cached copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Cryptography;
using LitJson;


//方針：
// ゲーム中のすべてのjsonsを格納管理するクラス
// ゲーム中の特定のjsonを格納するクラス

public class SaveGameList<T,TJson> where T : new() where TJson : SaveJsonData,new()
{
	public List<T> list{ get; set; }
	//読込
	public static SaveGameList<T,TJson> read()
	{
		var save_data = LocationDefault<BackGroundFrame>.getSaveInstance().Read<TJson>();
		var list = save_data != null ? JsonMapper.ToObject<T[]>(save_data.json) : new T[]{};
		return new SaveGameList<T,TJson>(){list = list.ToList()};
	}
	//保存
	public static void store(SaveGameList<T,TJson> saveHundle)
	{
		var save = LocationDefault<BackGroundFrame>.getSaveInstance();
		var save_data = new TJson();
		save_data.json = JsonMapper.ToJson(saveHundle.list.ToArray ()); 
		save.Store(save_data);
	}
	//タイトルに戻った時など、一時Jsonを消す
	public static void Delete()
	{
		LocationDefault<BackGroundFrame>.getSaveInstance().Delete<TJson>();
	}
}


public class SaveJsonData : ISavedata
{
	public string json {get;set;}
}
