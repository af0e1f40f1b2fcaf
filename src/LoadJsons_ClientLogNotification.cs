/*
 * Loader component that posts the text of one log file to the ClientLogNotification API and
 * deletes that file when the request ends with no error. Logger.Send sets filepath and
 * debug_message on each instance. Load first puts the JSON type in
 * ILoadStreamingAssets.HiddenLoadingList, then hands over to the base loader.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class LoadJsons_ClientLogNotification : ILoadJsonUserNlib<JsonData_ClientLogNotification,ClientLogNotification>
{
	public string debug_message;
	public string filepath;

	public override string getMyApiName ()
	{
		return ApiTarget.Name.ClientLogNotification.ToString();
	}
	
	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter ()
	{
		var param = new Dictionary<string,object>();
		// The whole file is read when the parameters are built, so filepath must be set by then.
		param.Add ("log_data", Logger.GetInstance().ReadString(filepath));
		return param;
	}

	/// <summary>
	/// ローダの活動範囲に含まれていないデータは管理してくれず、Initializeで読み込ませてくれない。
	/// ({typeが対象外})
	/// しかし、Loadすることによって...
	/// Initializeの条件により、改めて、初期化をさせることが可能になる。
	/// </summary>
	public override void Load ()
	{
		// The check keeps the type from being listed twice across repeated loads.
		if(!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(JsonData_ClientLogNotification)))
		{
			ILoadStreamingAssets.HiddenLoadingList.Add(typeof(JsonData_ClientLogNotification));
		}
		base.Load ();
	}
	
	protected override bool isLoadingDialogView ()
	{
		return false;
	}
	
	public override void OnLoad ()
	{
		// Only a null error deletes the file; otherwise it stays on disk for a later send.
		if(error==null)
		{
			Debug.Log("[Logger] ...Logger.Send {0}: OK", debug_message);
			Logger.Flush(filepath);
		}
		base.OnLoad();
	}

	public override void OnError (object message)
	{
		Debug.LogWarning("[Logger] ...Logger.error\n path: {0}\n www.error: {1}",filepath,message);
	}
	
	public override bool isLoaded()
	{
		return _isLoaded;
	}
}
