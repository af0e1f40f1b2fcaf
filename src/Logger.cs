/*
 * Singleton MonoBehaviour that appends user-action records to text files in a versioned folder
 * under persistent data, and uploads those files. Static Write checks the type against
 * LoaderSetting.LogAvtivity and needs Awake to have set the instance. SetLogEventTrigger wires
 * click and double-click logging onto NGUI event triggers. SendLog moves later writes to a fresh
 * file name, then adds one LoadJsons_ClientLogNotification per existing file. Each loader deletes
 * its file after a successful post.
 */
using UnityEngine;
using System.Collections;
using System;

public class Logger : MonoBehaviour {
		
	private static Logger instance;
	
	public static Logger GetInstance(){
		if(instance == null){
			Debug.LogError("[Logger] ! NULL Instance of Logger");
		}
		return instance;
	}


	/// <summary>
	/// Tick count taken when the component is created; Awake copies it to newfilename, so the two
	/// match until Send picks a new name.
	/// </summary>
	public string filename = DateTime.Now.Ticks.ToString ();
	public string newfilename;
	
	private LogSerializerText serializer = new LogSerializerText();

	void Awake()
	{
		instance = this;
		newfilename = filename;
	}
	
	void Update()
	{
	}

	void OnApplicationQuit() {
		Debug.Log ("[Logger] Logger.OnApplicationQuit");
		Write (LoaderSetting.LoggerType.QUIT);
	}
	
	[ContextMenu("DebugWrite")] 
	void DebugWrite()
	{
		Debug.Log ("[Logger] Logger.DebugWrite");
		Write (LoaderSetting.LoggerType.LOG, "DebugWrite");
	}
	
	[ContextMenu("SendLogAll")] 
	public void SendLog()
	{
		Debug.Log ("[Logger] Logger.SendLog");
		StartCoroutine (Send ());
	}

	private string getDirectory()
	{
		// One folder per LOG_DATA_VERSION, created on first use, so a version change starts an
		// empty set of files.
		var directory = string.Format("{0}/Log_v{1}",Application.persistentDataPath,LoaderSetting.instance.LOG_DATA_VERSION);
		if(!System.IO.Directory.Exists(directory))
		{
			System.IO.Directory.CreateDirectory(directory);
		}
		return directory;
	}

	private string getFilePath(bool write=true)
	{
		// For reading, the first file listed. For writing, while the name is unchanged and files
		// exist, the last file listed is appended to. Once Send has changed newfilename, or when
		// the folder is empty, the path is <folder>/<newfilename>.log.
		var files = System.IO.Directory.GetFiles(getDirectory());
		if(!write && files!=null && files.Length>0)
		{
			return files[0];
		}
		else if(write && filename==newfilename && files!=null && files.Length>0)
		{
			return files[files.Length-1];
		}
		else
		{
			return string.Format("{0}/{1}.log",getDirectory(),newfilename);
		}
	}
	
	private string[] getFilePathList()
	{
		return System.IO.Directory.GetFiles(getDirectory());
	}


	public static void Write(LoaderSetting.LoggerType type,object val=null)
	{
		// The record is dropped without notice when its type is not enabled or there is no
		// instance yet.
		if(LoaderSetting.LogAvtivity.Contains(type) && instance!=null)
			instance.WriteLog(type,val);
	}
	
	
	public static void SetLogEventTrigger(UIEventTrigger evt_trg,object val)
	{
		Action onclick = ()=>Write (LoaderSetting.LoggerType.ONCLICK,val);
		Action ondoubleclick = ()=>Write (LoaderSetting.LoggerType.ONDOUBLECLICK,val);
		evt_trg.onClick.Add(new EventDelegate(new EventDelegate.Callback(onclick)));
		evt_trg.onDoubleClick.Add(new EventDelegate(new EventDelegate.Callback(ondoubleclick)));
	}
	
	private void WriteLog(LoaderSetting.LoggerType type,object val=null)
	{
		// Each record is type,value,timestamp followed by a semicolon, for example
		// "LOG,DebugWrite,<timestamp>;"; a null value leaves the middle field empty, as in
		// "QUIT,,<timestamp>;".
		serializer.createSaveData(getFilePath(), string.Format("{0},{1},{2};",type.ToString(),val!=null ? val.ToString() : null,TimeStamp));
	}

	private string TimeStamp
	{
		get
		{
			// Uses the profile's clock when a profile exists; the local-clock fallback is written
			// with a leading * before the digits.
			return ParameterUserProfile.OwnerProfile!=null ? 
				ParameterUserProfile.OwnerProfile.NowDateTime.ToString("yyyyMMddHHmmss") : 
				DateTime.Now.ToString("*yyyyMMddHHmmss");
		}
	}
	
	public byte[] ReadByte(string path)
	{
		return serializer.readBytes (path);
	}
	
	public string ReadString(string path)
	{
		return serializer.readSaveData (path);
	}
	
	public static void Flush(string path)
	{
		// Does nothing before Awake has set the instance.
		if(instance!=null)instance.serializer.deleteSaveData (path);
	}
	
	private IEnumerator Send()
	{
		string[] list = getFilePathList ();
		// The list is taken before the rename, so records written during the upload go to a new
		// file that is not in this send.
		newfilename = DateTime.Now.Ticks.ToString ();
		var i = 0;

		var cc = gameObject.GetComponentInChildren<LoadJsons_ClientLogNotification> ();
		// Destroys the object holding a loader from an earlier send before new loaders are added.
		if(cc!=null)Destroy (cc.gameObject);

		var child = new GameObject ("child");
		foreach(var path in list)
		{
			// Stops adding loaders, even partway through the list, when the account is not logged
			// in.
			if (!Account.isLogin) {
				Debug.LogWarning("misstake! ...need LogIn");
				yield break;
			}
			// Every loader goes on the same child object; with three files debug_message reads
			// 1/3, 2/3 and 3/3.
			child.transform.parent = transform;
			var lj = child.AddComponent<LoadJsons_ClientLogNotification> ();
			lj.filepath = path;
			lj.debug_message = string.Format("{0}/{1}",++i,list.Length);
		}
	}
}
