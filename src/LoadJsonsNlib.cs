/*
 * Turns a downloaded response into a series of checks and then a callback. The WWW overload reads
 * the text and hands it to the string overload, which maps it to an array of LoginCheckparams and
 * uses only the first element. That element is stored on info.From, then checked for a session
 * key, result code, result and data status, in that order. A handled error code stops before the
 * callback. An unknown code, a result other than "1" or a throwing callback ends in a logged, bare
 * Exception. The white list names the request types allowed to have no session key.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using LoadRecoverActions2;

using obj = System.Object;


public class LoadJsonsNlib : ILoadStreamingAssets
{	
		
	List<Type> WhiteList;
	//request with out checkSessionKey
	public LoadJsonsNlib(){
		WhiteList = new List<Type>(){
			typeof(JsonData_LoginCheckparams),
			typeof(JsonData_CreateAccount),
			typeof(JsonData_FixCreateAccount),
			typeof(JsonData_ApiEndPoint)
		};
		
	}
	
	bool isSessionSafe<T>(){
		
		return WhiteList.Contains(typeof(T));
	}
	/// <summary>
	/// Non-empty data is passed on, but "{}" or "[]" become null. When data is empty, whitelisted
	/// types get the whole raw response string and other types get null.
	/// </summary>
	string getData<T>(LoginCheckparams json, string str){			//data@string or Object
		
		var data = json.getData;
		
		if(!string.IsNullOrEmpty( data) )
		return (data == @"{}" || data == @"[]") ? null : data;
		
		
		if( this.isSessionSafe<T>() )	return str;			//safe data request
		return null;
	}
	/// <summary>
	/// The session is updated before the check, so even a missing key reaches Account. Returns true
	/// only when the key is missing on a type that is not whitelisted.
	/// </summary>
	bool checkSessionKey<T>(LoginCheckparams json){
		bool CheckEvent=false;
		Account.UpdateSession(json);	//updateSessionkey is sessionKey?string.empty or sessionKey
		if(string.IsNullOrEmpty( json.session_key) )
		if( !this.isSessionSafe<T>() ){
			Log("Error! result  " ,json, typeof(T));
			Log("Missing! none key of session_key  " ,json, null);
			CheckEvent = true;
		}
		
		return CheckEvent;
	}
	/// <summary>
	/// Only "1" passes; any other value, including null, is logged and thrown, so this never
	/// returns true.
	/// </summary>
	bool checkResult(LoginCheckparams json){
		
		string result = json.result;
		
		if(result != "1") {
			Log("Error! result  " ,json, result);
			throw new Exception();
		}
		
		return false;
	}
	bool checkResultCode(LoginCheckparams json){
		
		bool CheckEvent=false, catchErr=false;
		int result_code = json.result_code ;
		if(result_code > 0){
			
			if(LoadJsonsNlib_ErrorCode.List.ContainsKey(result_code)){
				var errorInfo = LoadJsonsNlib_ErrorCode.List[result_code];
				
				Log("Error! result_code.ContainsKey  " ,json, errorInfo.code);
				
				// Skipped codes return false, letting ExecuteAction go on to the callback.
				if(errorInfo.skip) {
					catchErr = false; 
				}
				else {
					
					info.errorInfo = errorInfo;
					bool recover=false;
					
					
					// A login-check loader that would recover by going to login is sent to the
					// error action instead.
					if(
						((System.Object)info.From).GetType() == typeof(LoadJsons_LoginCheckparams)
						&& info.From.RecoverActions.Contains(LoadRecoverActions.ActionType.toLogin)
					)	recover = true;
					if(recover){
						
						Debug.LogWarning("LoadJsons_LoginCheckparams error is Only toError...\n  result_code@ {0}", result_code);
						LoadRecoverActions.toError(info);
					}
					else
						errorInfo.action(info);
						
					Logger.Write(LoaderSetting.LoggerType.RESULTCODE, result_code);
					// This reads the first recover action, so RecoverActions must hold at least
					// one entry here.
					Logger.Write(LoaderSetting.LoggerType.RECOVERACTION, info.From.RecoverActions[0]);
					
					Log("execute error.action...",json, result_code);
					
					// Returning true makes ExecuteAction log a warning and return without calling
					// the callback.
					CheckEvent = catchErr = true;		//event ok...
				}


			}
			else {
				Logger.Write(LoaderSetting.LoggerType.RESULTCODE, result_code);
				Log("Error! result_code", json, result_code);
				
				throw new Exception();
			}
		
		}
		return catchErr;
	}
	
	bool checkDataStatus<T>(LoginCheckparams json) {
		
		// Only notifies info.From of a positive status; it always returns false, so loading
		// continues.
		if(json.data_status>0)
			info.From.OnDataStatus(json.data_status);
		return false;
	}
	
	
	
	protected override void ExecuteAction<T>(Action<T> callback, string str) {
		
		
		Action sendResult = ()=>{
			Debug.LogWarning("ExecuteAction. result Missing... {0}\n{1}" , typeof(T), str );
		};
		
		var jsonarray = (LoginCheckparams[])JsonMapper.ToObject<LoginCheckparams[]>( str );
		
		bool CheckEvent=false;
		
		if(jsonarray==null || jsonarray.Length==0) {
			Debug.LogWarning("result null ...at {0}\n{1}" , typeof(T), str );
			return;
		}
		var json = jsonarray[0]; 
		
		
		if(json!=null){
			info.From.response_container = json ;
			//check sessionKey...
			if(!LoaderSetting.instance.Debug_Api_Custom_Use)
				CheckEvent = this.checkSessionKey<T>(json);
			
			//Missing a errorCode...
			if( CheckEvent = checkResultCode(json) )	{ sendResult(); return;	}
			//Missing a result...
			if( CheckEvent = checkResult(json) )	{ sendResult(); return; }
			//API ',data_status':1}', 1 : Only UI_Desciption ...
			if( CheckEvent = this.checkDataStatus<T>(json) )	{ sendResult(); return; }
			
			// The callback receives default(T), so the parsed content reaches it only through
			// response_container.
			info.From.response_container.data = this.getData<T>(json, str);
			
			
			
			try{
				
				callback(default(T));
				
			} catch(Exception e) {
				Log("Error! parse error @" + typeof(T), json, e); 
				throw new Exception();
			}
		}
	}
	void Log(string message, object param1, object param2){
		string log_form_post = string.Empty;
		// For example, the pairs a=1 and b=2 give ",\na=1,\nb=2".
		foreach(var fld in wwwFactoryCache.form_collection)
			log_form_post = string.Format("{0},\n{1}={2}", log_form_post,  fld.Key, fld.Value);
		
		Debug.LogWarning("[www.Log] {0} \n url @ {1} \n post @\n------------------{2}\n------------------\n param1 : {3} \n\n param2 : {4}\n\n",
					 message, wwwResult.url, log_form_post,
					 param1 != null ? param1.ToString() : "empty" , param2);
	}
	public static string ToJson(JsonData json)
	{
		return null;
	}
	
	
	
	protected override void ExecuteAction<T>(Action<T> callback, WWW www) {
		
		string str;
		// A null text counts as a failure and is logged and rethrown like a read error.
		try{
			str = LoaderSetting_Method.GetWWWText(www);
			if(str==null) throw new Exception(); 
		}catch(Exception){
			
			Log("www.Execute.Exception! GetWWWText is Missing...", www.text, LoaderSetting_Method.GetWWWText(www) );
			
			throw new Exception();	
		}
		
		
		try{
			
			/********Response*********/
			this.ExecuteAction<T>(callback, str);
			
		}catch(Exception e){
			Log("ExecuteAction. parse error! ",str, e); 
			throw new Exception();
		}
	}
}
