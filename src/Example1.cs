/*
 * Demo behaviour that draws Load and Save buttons and round-trips an ExampleUserData record
 * through SaveGame. Start sets the button rectangles and the key name; each OnGUI pass then builds
 * a SaveGame under that key. Load reads the stored record, or makes a new one when none exists,
 * bumps its read counter and stores it back. Save renames the record from its store count, bumps
 * that count and stores it.
 */
using UnityEngine;

public class Example1 : MonoBehaviour 
{
	//セーブとロードのためのボタンの矩形
	private Rect _Save;
	private Rect _Load;
	private Rect _SaveMSG;
	private Rect _LoadMSG;
	
	//セーブとロードが保留中かを記録しておく bool
	private bool _ShouldSave;
	private bool _ShouldLoad;
	
	
	private bool _SwitchSave;
	private bool _SwitchLoad;
	
	private string _FileLocation;
	private string _FileName;
	private ExampleUserData myData;
	private string _PlayerName;
	
	
	private Vector3 VPosition;
	


	void Start () 
	{
		//矩形の初期化
		_Save = new Rect(10,80,100,20);
		_Load = new Rect(10,100,100,20);
		_SaveMSG = new Rect(10,120,400,40);
		_LoadMSG = new Rect(10,140,400,40);
		
		_FileLocation = Application.persistentDataPath;
		_FileName = "SaveData";
		_PlayerName = "Joe Schmoe";
	}
	
	void Update()
	{
	}
	
	void OnGUI()
	{
		// A new SaveGame each frame starts with an empty cache, so every Load click reads the file
		// from disk.
		var save_game = new SaveGame(_FileName);
		
		if (GUI.Button(_Load, "Load")) 
		{
			GUI.Label(_LoadMSG, "Loading from: " + _FileLocation);
			myData = save_game.Read<ExampleUserData>() ?? new ExampleUserData();
			if(myData!=null)
			{
				myData.readcount++;
				save_game.Store(myData);
				Debug.Log(string.Format("{0}, {1}/{2}",myData.name,myData.readcount,myData.storecount));
			}
		}
		// Save does nothing until a Load click has set myData.
		if (GUI.Button(_Save, "Save") && myData!=null) 
		{
			GUI.Label(_SaveMSG, "Saving to: " + _FileLocation);
			myData.name = "ニックネーム@"+myData.storecount;
			myData.storecount++;
			save_game.Store(myData);
			Debug.Log(string.Format("{0}, {1}, {2}/{3}",myData.name,myData.position,myData.readcount,myData.storecount));
		}
	}

}
