/*
 * Lets a scene object swap API response fields for values set in the editor. Awake stores the
 * component in the static instance. When the loader's custom-debug flag is on, Filter first copies
 * the live response into Debug_Api_Log, then overwrites it with Debug_Api_CustomResult unless the
 * caller's type is on the whitelist.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public class Develop_ApiCustomize : MonoBehaviour
{
	
	public static Develop_ApiCustomize instance;
	static List<Type> whitelist;
	static Develop_ApiCustomize(){
		whitelist = new List<Type>(){
			typeof(LoadJsons_ApiEndPoint)
		};
	}
	
	
	[System.Serializable]
	public class Debug_Api_Result {
		
		public int result;	
		public int result_code;			
		public int data_status;						
		
		public string data = "result message string....";			
	}
	
	public bool Debug_Excep_WWW;
	public int Debug_WWW_Waitfor = 30;
	
	[SerializeField]
	public Debug_Api_Result Debug_Api_CustomResult = new Debug_Api_Result();
	
	[SerializeField]
	public Debug_Api_Result Debug_Api_Log = new Debug_Api_Result();	
	
	void Awake() {		
		instance = this;
	}
	/// <summary>
	/// Needs an awoken instance; int.Parse throws if p.result is not numeric text, such as "ok".
	/// </summary>
	public static void Filter(ref LoginCheckparams p, ILoadStreamUser from){
		if(p != null)
		if(LoaderSetting.instance.Debug_Api_Custom_Use){
		
		Debug_Api_Result Data = instance.Debug_Api_Log;
			Data.result = int.Parse(p.result);
			Data.result_code = p.result_code;
			Data.data_status = p.data_status;
			Data.data = p.data;
		Debug.Log("whitelist.Contains( from.GetType()) ? {0}", whitelist.Contains( from.GetType()) );
		// Whitelisted callers keep their real response; for them only the log copy is filled.
		if(whitelist.Contains( from.GetType())) return;
			
		
		Debug_Api_Result CustomData = instance.Debug_Api_CustomResult;
			p.result = CustomData.result.ToString();
			p.result_code = CustomData.result_code;
			p.data_status = CustomData.data_status;
			p.data = CustomData.data;
			return;
		}
		
	}
}
