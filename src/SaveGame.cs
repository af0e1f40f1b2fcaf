using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using UnityEngine;



/// <summary>
/// SaveGame
/// ゲーム中の1つのフォルダにゲームセーブデータを読み書きするクラス
/// ゲームデータを読み込む際は、バージョンファイル名（ベース名＋バージョン）に基づき、シリアルで管理する
/// バージョン毎にインスタンスを生成し、複数のバージョンを読み込みたい場合に使用する
/// </summary>
public class SaveGame
{
	private static readonly string SAVE_PATH_FORMAT = "{0}/{1}";
	private static readonly string DATA_PATH_FORMAT = "{0}/{1}/{2}.{3}.xml";

	private ISaveSerializer serializer = new SaveSerializerXML();

	private Dictionary<Type,object> cache = new Dictionary<Type, object>(); 

	// コンストラクタ
	// @param _save_key_name 暗号化キー名 / _version 
	public SaveGame(string _save_key_name,string _version=null)
	{
		// The directory is the hash of "v{version}_SaveGame", for example "v_SaveGame" when
		// _version is null.
		save_key_name = _save_key_name;
		directory = LoaderSetting_Method.getHash(getVersionString(_version) + this.GetType().ToString());
	}

	
	private static string getVersionString(string name)
	{
		return string.Format("v{0}_",name);
	}

	//byte[] -> string
	private string ByteToString(byte[] characters)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString(characters);
	}

	//string -> byte[]
	private byte[] StringToByte(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}

	public string save_key_name { get; set; }
	public string directory { get; set; }

	/// <summary>
	/// One file per key name and data type: persistentDataPath/directory/hash(name).hash(type).xml.
	/// </summary>
	private string getPath(string filename,System.Type tp)
	{
		return string.Format(DATA_PATH_FORMAT,Application.persistentDataPath,directory,LoaderSetting_Method.getHash(filename),LoaderSetting_Method.getHash(tp.ToString()));
	}

	/// <summary>
	/// シリアライズ処理を行います。
	/// パスはApplication.persistentDataPath以下の、ハッシュ化した名前+.xmlになります。
	/// また、メモリ上にキャッシュを置きます。
	/// </summary>
	/// <param name="myData">My data.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void Store<T>(T myData) where T : class
	{
		// Two passes: the data's XML bytes are encrypted with save_key_name, then the EncryptEcc
		// wrapper holding them, without the key, is serialized again and written as UTF-8 text.
		lock(serializer)
		{
			//シリアライズ
			var xml = serializer.Serialize (myData);
			
			//セーブ処理
			var ecc = new EncryptEcc();
			ecc.enc_key = save_key_name;
			
			ecc.data = ecc.encode(xml);
			xml = serializer.Serialize (ecc);
			//セーブデータ生成
			serializer.createSaveData (getPath(save_key_name,typeof(T)),ByteToString(xml));
		}
		// The cache is updated only after the file write returns without throwing.
		cache[typeof(T)] = myData;
	}

	/// <summary>
	/// Reads what Store wrote for the type, from the memory cache when it holds it; null when
	/// nothing was saved.
	/// </summary>
	public T Read<T>() where T : class
	{
		if(cache.ContainsKey(typeof(T)))
		{
			return cache[typeof(T)] as T;
		}
		T myData;
		lock(serializer)
		{
			string text = serializer.readSaveData (getPath(save_key_name,typeof(T)));
			if(text == null)
			{
				return null;
			}
			var ecc = serializer.Deserialize<EncryptEcc> (StringToByte(text));
			ecc.enc_key = save_key_name;
			myData = serializer.Deserialize<T> (ecc.decode(ecc.data));
		}
		cache[typeof(T)] = myData;
		return myData;
	}

	/// <summary>
	/// NLibなどの外部ベースの場合、この処理で、データの削除ができません。
	/// </summary>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void Delete<T>() where T : class
	{
		//is save ExamleData?
		var dir = string.Format (SAVE_PATH_FORMAT,Application.persistentDataPath,directory);
		if (Directory.Exists (dir)) {
			lock(serializer)
			{
				serializer.deleteSaveData (getPath(save_key_name,typeof(T)));
			}
		}
		// The cache entry is dropped even when the directory does not exist.
		if(cache.ContainsKey(typeof(T)))
		{
			cache.Remove(typeof(T));
		}
	}
	
	public void DeleteAll()
	{
		//is save ExamleData?
		var dir = string.Format (SAVE_PATH_FORMAT,Application.persistentDataPath,directory);
		Debug.LogWarning("* SaveGame.DeleteAll !\n{0}",dir);
		if (Directory.Exists (dir)) {
			// Removes the whole version directory, including the files of every data type.
			Directory.Delete(dir,true);
		}
		cache.Clear ();
	}
}

// ======================
// 追加
// ======================

/// <summary>
/// Encrypt ecc.
/// enc と decに引数が追加された場合、再起呼び出しされる可能性があるため、注意！
/// </summary>
public class EncryptEcc : ISaveEncrypt
{
	public EncryptEcc(){}
	
	[XmlIgnore]
	public string enc_key {get;set;}
	public byte[] data {get;set;}

	public byte[] encode(byte[] dec)
	{
		return ECC_Encryption.Encryption(dec, enc_key);
	}
	
	public byte[] decode(byte[] enc)
	{
		return  ECC_Encryption.Decryption(enc, enc_key);
	}
}
