/*
 * Loads a JSON API response through the network loader and turns it into settings entries. Load
 * checks the account first; if the check fails, it runs a login check and then calls Load again.
 * setParams parses the response data, either as one JsonData or row by row into Ttarget objects,
 * and stores them under index keys. OnError shows a retry-or-return dialog. A single network
 * loading state is kept in the networking field: it is added when the loading dialog is shown and
 * removed on success or destroy.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;
using System.Collections.Generic;


public abstract class ILoadJsonUserNlib<T, Ttarget> : ILoadJsonUserDefault<T> where T:class, new()
{
	/// <summary>
	/// When true, setParams logs each parsing step of each row.
	/// </summary>
	static private bool develop = false;
	LoaderSetting.pathType mytype = LoaderSetting.pathType.www;
	
	protected ILoadJsonUserNlib ()
	{
	}

	ILocationLoaderOnState networking;
	
	ILocationLoaderOnState createNetworking ()
	{
		return new LLState_LoadingOfNetwork ( typeof(T), LoadingOfNetwork.dialogType.retry, this );
		
	}
	
	
	public override LoaderSetting.pathType getStreamType ()
	{
		return mytype;
	}

	public override string getApiName ()
	{
		return LoaderSetting_Method.getApiPath ( mytype );
	}
	
	public override void OnDataStatus( int status)
	{
		if ( status > 0 )
			Debug.Log ( "warning status!  \n catch {0}, from {1}" ,status , typeof(T) );
	}

	/// <summary>
	/// Yes closes the dialog and calls Reload. No closes the dialog, and then the passed action
	/// moves the background frame to the boot state and clears QueboxCollection.
	/// </summary>
	public override void OnError (object message)
	{
		Debug.Log ( "testtest nlb" );

		// The text is split on commas and needs at least four parts: [0] and [1] are the dialog
		// texts, and [2] and [3] are the yes and no labels.
		string[] messages = getMessage ( response_container.result_code, response_container.data_status );
		var dic = new Dictionary<DialogController.selector,DialogController.Customize>();

		dic.Add ( 
			DialogController.selector.yes,
			new DialogController.Customize(){
				text = messages[2],
				action = ()=>{
					DialogController.setActive ( false );
					Reload ();
				}
			} );
		dic.Add ( 
			DialogController.selector.no,
			new DialogController.Customize(){
				text = messages[3],
				action = ()=>{
					System.Action a = ()=>{
						BackGroundFrame.next_state = new LLState_BootFrame ();
						QueboxCollection.ClearInstance ();
						Debug.Log("QueboxCollection.ClearInstance");
					};
					DialogController.setActive (
						false,
						a );
				}
			});

		DialogController.setActive ( new string[]{ messages[0],messages[1] }, dic );

		base.OnError ( message );
	}




	string[] getMessage ( params object[] obj )
	{
		return Messages.get ( 
			BackGroundFrame.getInstance().transform, 
			"ILoadJsonUserNlib.getMessage", 
			obj ?? new object[]{} ).Split(',');


	}
	public 	override void setParams< Tresult >( Tresult val ){
		// Already loaded or empty data leaves the stored entries unchanged.
		if ( isLoaded () || string.IsNullOrEmpty ( response_container.data ) ) return;

		
		var json = JsonMapper.ToObject ( response_container.data );
		
		json = setParamPreFilter ( json );
		
		// With JsonData as the target, the whole filtered tree is stored as a single entry under
		// key "0", without splitting it into rows.
		if ( typeof( Ttarget ) == typeof( JsonData ) ) {
			setParamExtensionParseBefore<JsonData> ( ref json );
			
			Add< JsonData >( "0", json );
			return;
		}

		int ti = 0;
		var array = new List<JsonData>();
		
		try{
			
			// Elements are collected until indexing past the end throws; the empty catch ends the
			// collection. A non-array value becomes a single row.
			if ( json.IsArray ){
				while( true )
				{
					array.Add( json[ ti ++] );	
				}
			}
			else{
				array.Add( json );
			}
			
		}catch( Exception ){
		}
		
			
		
		var i = 0;
		foreach( var row in array ){	
			
			try{
				JsonData r = row;
				
				setParamExtensionParseBefore<JsonData> ( ref r );
		
				if ( develop )
					Debug.Log ( "* 1 ...{0},{1}" , i, r.Count );

				if ( develop )
					Debug.Log ( "* 2 ...{0},{1}" , i, r.ToJson () );
				// Each row goes through JSON text again so that LitJson can map it onto Ttarget,
				// whose result must be an ISetting.
				var target = JsonMapper.ToObject<Ttarget>( r.ToJson() ) as ISetting;

				if ( develop )
					Debug.Log ( "* 3 ...{0},{1}" , i, target.GetType ());
					
				setParamExtension ( ref target );
				if ( develop )
					Debug.Log ( "* 4 ...{0},{1}" , i, target.GetType ());

				// Keys are the row index before increment, so three rows give "0", "1" and "2".
				int tmp = i++;
				Add<ISetting>( tmp.ToString(), target );
		
				if ( develop )
					Debug.Log ( "* 5 ...{0}" , i );
		
			}catch( Exception e ){
				
				Debug.LogError ( "jsons.Parse Error @ {0}" ,typeof( Ttarget ) );
				Debug.LogError ( "data .count: {0} \nmessage: {1}\n", row.Count, e );
				
				// A failure in any row stops the remaining rows and is passed on to the caller.
				throw new Exception ();
			}
		}
		
		
		
	}



	public static void JsonToObjectNonArray< T0 >( string json ) where T0 : new()
	{
		T0 obj = new T0();
		
		JsonReader reader = new JsonReader(json);
		bool isArray = false;
		string val = string.Empty;
		while (reader.Read())
		{
			val = reader.Value != null ? reader.Value.GetType().ToString() : string.Empty;
			if (reader.Token == JsonToken.ArrayStart)
			{
				isArray = true;
			}
			else if (reader.Token == JsonToken.ArrayEnd)
			{
				isArray = false;
			}
			else if(isArray == false && reader.Token == JsonToken.PropertyName)
			{					
			}				
		}	
			
	}



	protected virtual JsonData setParamPreFilter( JsonData val ) { return val; }
	protected virtual void setParamExtensionParseBefore<Tresult>( ref Tresult val ) where Tresult: class {}
	
	
	
	
	/// <summary>
	/// Registers this loader as the instance with empty data before LoadStreamAccessManager sees
	/// it.
	/// </summary>
	void Start ()
	{
		instance = this;
		data.Clear ();
		data_object_type.Clear ();
		LoadStreamAccessManager.AddInstance ( this );		
	}

	public override void Load ()
	{
		setStarted ();
		if ( !accessCheck () ) {
			OnMissmatched ();
			return;
		}

		this.Load<T, LoadJsonsNlib>(getApiName());
	}

	public override void setLoadingDialog ()
	{
		if ( isLoadingDialogView () ) {
			// The old state is removed before a new one is made, so only one network loading state
			// is registered per loader.
			LocationEntityBase<BackGroundFrame>.RemoveLocation ( networking );
			networking = createNetworking ();
			BackGroundFrame.additive_state = networking;
		}
		base.setLoadingDialog ();
	}






	/// <returns>The post message.</returns>
	public override Dictionary< string, object > getPostMessage (){
		// ToDictionary throws on a key found both in the defaults and in the subclass parameters;
		// the catch then sends an empty dictionary instead.
		try{
			return 
				getDefaultPostParams ()
					.Concat ( getNlibPostParameter () )
					.ToDictionary ( c => c.Key, c => c.Value );
		}catch ( Exception e ){
			Debug.LogError ( "error getPostMessage: {0}", e );
						
			return new Dictionary<string, object> ();
		}
	}
	
	
	protected abstract Dictionary<string, object> getNlibPostParameter ();




	void OnDestroy ()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation ( networking );

	}


	public override void OnLoad ()
	{
		base.OnLoad ();
	}

	public override void setLoaded ( bool bl )
	{
		// The network loading state is removed here on success. After a failure its own check
		// (LoadingOfNetwork.LateAccess) or the next load removes it.
		if ( bl ) 

			LocationEntityBase<BackGroundFrame>.RemoveLocation ( networking );

		base.setLoaded ( bl );

		
	}







	public override bool isLoaded()
	{
		// Having the flag set is not enough: error must be null and isUnRecovering must also be
		// true.
		return _isLoaded && ( error == null && isUnRecovering () );
	}
	
	
	

	
	public virtual Dictionary< string, object > getDefaultPostParams()
	{
		var dic = new Dictionary<string, object> ();
		dic.Add ( "api", getMyApiName () );
		// The app_id from Account.createTmp is used while it is non-null; otherwise
		// Account.Param's is used.
		dic.Add ( "app_id", Account.createTmp != null ? Account.createTmp.app_id : Account.Param.app_id );

		dic.Add ( "session_id", Account.Param.session_id );
		dic.Add ( "session_id2", Account.Param.session_id2 );
		dic.Add ( "session_key", Account.Param.session_key );


		dic.Add ( "version", LoaderSetting.instance.CLIENT_VERSION );
		dic.Add ( "location", LoadUri.getRootTransform ( transform ).name );

		dic.Add ( "XDEBUG_SESSION_START", "ECLIPSE_DBGP" );
		dic.Add ( "kpi_platform", "android" );
		
		return dic;
	}
	
	
	
	//アカウント確認
	protected virtual bool accessCheck ()
	{
		return Account.isAccount && Account.isLogin;
	}
	
	//アカウントが無い＆ログインチェック通過してないとき
	protected virtual void OnMissmatched ()
	{
		Debug.Log ( ".OnMissmatched" );
		
		// The waiting flag is keyed by this object's hash code and set before the state is added.
		// The state's action removes the login state, calls Load again, and then clears that same
		// key.
		LLState_LoginCheck state = new LLState_LoginCheck ( true );
		state.execute_action = ()=>{
			LocationEntityBase<LoginCheck>.RemoveLocation ( state );
			Load ();
			LoadBase.isWaiting ( false, this.GetHashCode () );
		};
		
		
		LoadBase.isWaiting ( true, this.GetHashCode () );
		BackGroundFrame.additive_state = state;
	}
}
