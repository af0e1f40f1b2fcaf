/*
 * Builds the URLs and path strings used to load asset bundles, files under StreamingAssets and API
 * responses, with every switch read from a UrlTarget component that registers itself as a static
 * instance in its Awake. getApiPath picks a local or server path template and an API-name format
 * string, then fills that format with arguments shaped by the path type. GetWWWText turns a
 * response body into a JSON array string, or null when the text does not start like JSON. The file
 * also holds serializable setting defaults, static audio settings, and preAction/PostAction
 * overrides that fill in loader elements and set up the created prefabs, including enemies added
 * to the battle system. Every static accessor that reads urltarget_instance needs UrlTarget.Awake
 * to have run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

//***********************************************
//-----------------------------------------------
// Main
//-----------------------------------------------
[System.Serializable]
public class Setting_LogActivity
{
	/// <summary>
	/// Filled by the constructor with fourteen logger types; since the class is serializable, a
	/// value edited in the inspector replaces this default list.
	/// </summary>
	public List<LoaderSetting.LoggerType>	LogAvtivity;

	public Setting_LogActivity()
	{
		List<LoaderSetting.LoggerType> _LogActivity = new List<LoaderSetting.LoggerType>();
		_LogActivity.Add( LoaderSetting.LoggerType.LOGIN );
		_LogActivity.Add( LoaderSetting.LoggerType.LOGOUT );
		_LogActivity.Add( LoaderSetting.LoggerType.QUIT );
		_LogActivity.Add( LoaderSetting.LoggerType.RESULTCODE );
		_LogActivity.Add( LoaderSetting.LoggerType.ERROR );
		_LogActivity.Add( LoaderSetting.LoggerType.WARNING );
		_LogActivity.Add( LoaderSetting.LoggerType.LOG );
		_LogActivity.Add(LoaderSetting.LoggerType.RECOVERACTION);
		_LogActivity.Add(LoaderSetting.LoggerType.ONCLICK);
		_LogActivity.Add(LoaderSetting.LoggerType.ONDOUBLECLICK);
		_LogActivity.Add(LoaderSetting.LoggerType.CHANGESTATE);
		_LogActivity.Add(LoaderSetting.LoggerType.TUTORIAL);
		_LogActivity.Add(LoaderSetting.LoggerType.BROKEN_SAVE);
		_LogActivity.Add( LoaderSetting.LoggerType.WS_NETWORK );
		LogAvtivity = _LogActivity;
	}
}
//***********************************************

//***********************************************
//----------------------------------------
// 細かい設定定義
//----------------------------------------
/// <summary>
/// フレームマネージャー更新処理の設定等
/// </summary>
[System.Serializable]
public class IMainframeUpdateTaskSetting
{	
	/// <summary>
	/// ロードメッセージ表示のタスクを起動するか否か。
	/// </summary>
	[Tooltip("ロードメッセージ表示")]
	public bool LoadingMessage;

	/// <summary>
	/// フレームレート表示のタスクを起動するか否か。
	/// </summary>
	[Tooltip("フレームレート")]
	public bool FrameRate = true;
	/// <summary>
	/// メモリ情報のタスクを起動するか否か。
	/// </summary>
	[Tooltip("メモリ情報")]
	public bool MemoryInfo = true;

}
//----------------------------------------
[System.Serializable]
public class AssetBundleContentsStrings
{
	/// <summary>
	/// Default key strings only; as fields of a serializable class they can be overridden wherever
	/// the class is serialized.
	/// </summary>
	public string assetbundle_content_major_version = "Bundle_Major_Version";
	public string assetbundle_content_cache_key = "CacheKey";
	public string assetbundle_content_preloadid = "Preload";
	public string assetbundle_content_builtinid = "Builtin";
	public string assetbundle_content_tutorialid = "Tutorial";
	public string assetbundle_content_id = "Default";
	public string assetbundle_node = "item";
}
//***********************************************

//***********************************************
public class LoaderSetting_Method : MonoBehaviour
{
	/// <summary>
	/// Assigned by UrlTarget.Awake; every IS_ property and most URL builders below dereference it,
	/// so they throw NullReferenceException until a UrlTarget has woken.
	/// </summary>
	public static UrlTarget urltarget_instance { get; set; }
	/// <summary>
	/// Evaluates to ":Missing"; GetWWWText writes it in place of JSON null values.
	/// </summary>
	public static readonly string JSON_NULL_PARAM = ":" + "Missing";
	public static bool IS_RELEASE_BUNDLE			//	AssetBundleをサーバーから持ってくるか、の指標
	{
		get
		{
			return urltarget_instance.isAssetBundleFromServer;
		}
	}
	public static bool IS_DOWNLOADURL_SIGNED		//	CDN流し、の指標
	{
		get
		{
			return urltarget_instance.isAssetBundleURLOfSigned;
		}
	}
	public static bool IS_GAMEMODE_NEWVSPREV		//	新フィーバーモード or 従来
	{
		get
		{
			return urltarget_instance.isGameMode_NewVSPrev;
		}
	}
	
	public static bool IS_FEVERMODE_NEW				//	従来フィーバーモード or スパーク
	{
		get
		{
			return urltarget_instance.isFeverMode_New;
		}
	}
	// TARGET
	public static string getPlatformName()
	{
		// Returns "Android" whatever platform is running; getApiPath passes it as the last format
		// argument for AssetBundleFromWWW paths.
		string	platform_name = string.Empty;
		platform_name = "Android";
		return platform_name;
	}	
	/// <summary>
	/// Only in release-bundle mode, appends a query made of the current ticks, a dot and a random
	/// number from 0 to 999999998 (Range with ints excludes the max), so each call yields a
	/// distinct URL, e.g. "list.json" becomes "list.json?uniq=&lt;ticks&gt;.&lt;random&gt;".
	/// </summary>
	public static void addTimestamp( ref string filePath )
	{
		if ( IS_RELEASE_BUNDLE )
			filePath = string.Format ("{0}?uniq={1}", filePath, (System.DateTime.Now.Ticks.ToString() + "." + UnityEngine.Random.Range(0, 999999999)));
	}
	/// <summary>
	/// Unlike addTimestamp the suffix is the cache key, so the URL stays the same for a bundle
	/// until BUNDLE_CACHE_KEY changes.
	/// </summary>
	public static void addAssetstamp( ref string filePath )
	{
		if ( IS_RELEASE_BUNDLE )
			filePath = string.Format ("{0}?uniq={1}", filePath, urltarget_instance.BUNDLE_CACHE_KEY);
	}
	
	// URL Access
	public static string getUrl_OfBundleList( string filename )
	{
		string		filepath = string.Format ("{0}/{1}", urltarget_instance.AssetBudle, filename);
		// This flag and the one tested inside addTimestamp read the same field, so the timestamp
		// is added only when bundles come from the server.
		if ( urltarget_instance.isAssetBundleFromServer ) addTimestamp( ref filepath );
		return filepath;
	}	
	public static string getUrl_OfBundleList_OfLocal( string filename )
	{
		// Local bundle lists resolve under StreamingAssets and get no query suffix.
		string		filepath = getUrl_OfFile( filename );
		return filepath;
	}
	public static string getUrl_OfWWWAndSignedBaseUrl( string filename )
	{
		// Returns the argument unchanged.
		return filename;
	}
	public static string getUrl_OfAssetBundleFromWWW( string filename )
	{
		// Example: AssetBudle "B", filename "x.unity3d", cache key "k1" gives
		// "B/x.unity3d?uniq=k1" in release-bundle mode and "B/x.unity3d" otherwise.
		string		filepath = string.Format ("{0}/{1}", urltarget_instance.AssetBudle, filename);
		addAssetstamp( ref filepath );
		return filepath;
	}
	public static string getUrl_OfAssetBundle( string filename )
	{
		return getUrl_OfFile( filename );
	}
	public static string getUrl_OfFile( string path )
	{	
		string file_path = string.Empty;
		// Application.streamingAssetsPath differs by platform, so the result is only a readable
		// path or URL on the device where it was built.
		file_path = string.Format( "{0}/{1}", Application.streamingAssetsPath, path );
		return file_path;	
	}
	public static string getUrl_OfApi( string path )
	{	
		string file_path = string.Empty;
		file_path = string.Format( "{0}/{1}", urltarget_instance.Api, path );
		return file_path;	
	}
	
	// PATH 
	public static string getApiPath( LoaderSetting.pathType type )
	{
		// Passes a null name, which also feeds the bundle-name check that picks the API-name
		// template.
		return getApiPath( null, type );
	}
	/// <summary>
	/// The result is LoaderSetting.apiname or apiname_local for the type, used as a format string
	/// whose {0} is the chosen file path; {1} onward depend on the type: www adds one query string,
	/// AssetBundleFromWWW adds name, major version and platform, any other type adds only name.
	/// </summary>
	public static string getApiPath( string name, LoaderSetting.pathType type, Dictionary< string, object > getparams = null )
	{	
		List< object >	target_list = new List< object >();
		//----------------------------------------
		// Filepath
		//----------------------------------------
		string	temp_filepath;
		// Local whenever bundles are not released from the server; in release mode only the types
		// listed in local_pathtype stay local.
		bool isLocalAccess = isLocalAccessContents(type, name);
		if( isLocalAccess )	temp_filepath = LoaderSetting.filepath_local[ type ];
		else				temp_filepath = LoaderSetting.filepath[ type ];
		target_list.Add( temp_filepath );

		if( type == LoaderSetting.pathType.www )
		{
			if( getparams != null && getparams.Count > 0 )
			{
				string temp = string.Empty;
				foreach (KeyValuePair< string, object > param in getparams)
				{
					// Pairs are joined in dictionary order without escaping, e.g. {id:3, t:"a"}
					// becomes "?id=3&t=a".
					if( temp == string.Empty )	temp = string.Format( "?{0}={1}", param.Key, param.Value );
					else						temp = string.Format( "{0}&{1}={2}", temp, param.Key, param.Value );
				}
				target_list.Add( temp );		
			}
			else
			{
				// An empty string keeps the argument count at two, so a www template that
				// references {1} still formats.
				target_list.Add( string.Empty );				
			}
		}	
		else if( type == LoaderSetting.pathType.AssetBundleFromWWW )	
		{
			target_list.Add( name );
			target_list.Add( urltarget_instance.BUNDLE_MAJOR_VERSION );
			target_list.Add( getPlatformName() );
		}
		else														
		{
			target_list.Add( name );
		}

		//----------------------------------------
		// ApiName
		//----------------------------------------
		string	temp_apiname;
		// This choice depends only on the bundle name, not on the type, so the file path and the
		// API name can come from different sides: in release mode a type listed in local_pathtype
		// with a name outside loadfromlocal_bundlename gets a local path with a server template.
		bool isDLFromServer = isDLFromServerAssetBundle(name);
		if( isDLFromServer )temp_apiname = LoaderSetting.apiname[ type ];
		else				temp_apiname = LoaderSetting.apiname_local[ type ];
		
		// string.Format throws FormatException if the template references an index beyond the
		// arguments added above.
		return string.Format( temp_apiname, target_list.ToArray() );
	}
	//===============
	// STATIC FUNCTION
	public static string GetWWWText( WWW www )
	{
		return GetWWWText( www.text );
	}
	public static string GetWWWText( string www_text )
	{
		// Returns null for null, blank, or text not starting with '[' or '{', so callers must
		// treat null as "no JSON".
		if(www_text == null) return null;

		string r = www_text.Trim();
		if (string.IsNullOrEmpty(r)) return null;
		if (!r.StartsWith("[") && !r.StartsWith("{")) return null;

		// A plain text replacement: only ":null" with no space after the colon is rewritten.
		r = r.Replace(":null", ":\\\"" + JSON_NULL_PARAM  + "\\\"");		// ":null" -> ":\":Missing\""
		// Turns the exact object {"1":"1"} into the string "1,1"; any other spacing or order is
		// left as is.
		r = r.Replace("{\"1\":\"1\"}", "\"1,1\"");

		// An object is wrapped so the caller always gets an array, e.g. {"a":1} becomes [{"a":1}].
		if( !r.StartsWith("["))r = JsonNest(r);
		return r;
	}
	public static string JsonToCheckAndNest( string str )
	{
		// Unlike GetWWWText, no trim or null check; a null str throws.
		return  str.StartsWith("[") ? str : JsonNest(str);
	}
	public static string JsonNest( string str )
	{
		return string.Format( "[{0}]", str );
	}
	public static bool isDLFromServerAssetBundle( string name )
	{
		// True only in release-bundle mode for names not listed in loadfromlocal_bundlename.
		return IS_RELEASE_BUNDLE && !LoaderSetting.loadfromlocal_bundlename.Contains( name );
	}	
	public static bool isLocalAccessContents( LoaderSetting.pathType type, string name )
	{
		return ( IS_RELEASE_BUNDLE == false )
		? true
		: LoaderSetting.local_pathtype.Contains( type );
	}	
	public static bool isWwwAccessContents( LoaderSetting.pathType type, string name )
	{
		return LoaderSetting.www_pathtype.Contains( type );
	}
	public static string getHash(string i)
	{
		// With USE_HASH_OF_FILEPATH set, the path is replaced by its string hash code; otherwise
		// it is returned unchanged, and a null i throws only in the hashing branch.
		if (LoaderSetting.instance.USE_HASH_OF_FILEPATH)
		{
			return i.GetHashCode().ToString();
		}
		else {
			return i;
		}

	}
	
	//-------------------------------------------	
	/// <summary>
	/// LoadStreamingの遷移をWebManagerで参照するかどうか
	/// </summary>
	public static bool isLoadStreamingDebugType( WWWFactory wwwfactory )
	{	
		// FilterFile returns true only for the three bundle/www stream types; FilterServer returns
		// false for exactly those three; any other filter value, and every other type under
		// FilterServer, reaches the final return true.
		switch( LoaderSetting.instance.Debug_LoadStreaming_Filter )
		{	
			case LoaderSetting.LoadStreaming_Exclusion_Type.FilterFile:
				switch( wwwfactory.streamtype )
				{
					case LoaderSetting.pathType.AssetBundleFromLocal:
					case LoaderSetting.pathType.AssetBundleFromWWW:
					case LoaderSetting.pathType.www:
						return true;
					default:
						return false;
				}
			case LoaderSetting.LoadStreaming_Exclusion_Type.FilterServer:
				switch( wwwfactory.streamtype )
				{
					case LoaderSetting.pathType.AssetBundleFromLocal:
					case LoaderSetting.pathType.AssetBundleFromWWW:
					case LoaderSetting.pathType.www:
						return false;
					default:
						break;
				}
				// Leaving the switch here makes FilterServer fall through to return true for the
				// remaining types.
				break;
		}
		return true;
	}
	//-------------------------------------------	
}
//***********************************************

//***********************************************
/// <summary>
/// 設定クラス
/// </summary>
public class MyConfigure
{
	public static Dictionary< AudioSetting.Channel, AudioSetting > Audios;
	public static float interval_seqence_message_time;

	/// <summary>
	/// Runs once on first access to MyConfigure; only the BGM channel loops, the other three
	/// channels use AudioSetting defaults.
	/// </summary>
	static MyConfigure(){
		Dictionary< AudioSetting.Channel, AudioSetting > _Config = new Dictionary<AudioSetting.Channel, AudioSetting>() {
			{ AudioSetting.Channel.BGM, new AudioSetting(){ loop = true } },
			{ AudioSetting.Channel.SE, new AudioSetting() },
			{ AudioSetting.Channel.JINGLE, new AudioSetting() },
			{ AudioSetting.Channel.VOICE, new AudioSetting() },
		};
		Audios = _Config;		
		interval_seqence_message_time = 0.02f;
	}
}
//***********************************************

//***********************************************
public class UrlTarget : MonoBehaviour
{
	// preference
	public string BUNDLE_MAJOR_VERSION { get; set; }
	/// <summary>
	/// addAssetstamp appends this key to bundle URLs, and getApiPath passes BUNDLE_MAJOR_VERSION as
	/// a format argument for AssetBundleFromWWW.
	/// </summary>
	public string BUNDLE_CACHE_KEY { get; set; }

	/// <summary>
	/// Read by IS_RELEASE_BUNDLE, which gates timestamps, cache keys and the local-or-server path
	/// choice.
	/// </summary>
	public bool	isAssetBundleFromServer;
	public bool	isAssetBundleURLOfSigned;

	public bool	isGameMode_NewVSPrev;
	public bool	isFeverMode_New;

	// const	
	public string AssetBudle;
	/// <summary>
	/// Base prefix joined with "/" by getUrl_OfApi.
	/// </summary>
	public string Api;
	public string ApiEndPoint;

	public string Webview;
	public string webview_string = @"https://webview.example/{0}.html";
	
	/// <summary>
	/// The {0} placeholders are format slots to be filled before use.
	/// </summary>
	public string VERSIONUP_URL_ANDROID = "market://details?id={0}";
	public string VERSIONUP_URL_IPHONE = "itms://itunes.com/apps/{0}";
	
	void Awake()
	{
		// Static registration; if more than one UrlTarget wakes, the last one replaces the earlier
		// instance.
		LoaderSetting_Method.urltarget_instance = this;
	}
}
//***********************************************
public class VALVORIAAppBattleInfo : VALVORIADefault
{
	public override void preAction(){
		base.preAction();
	}
	public override void PostAction(){
		base.PostAction();
		// The callback sets the battle info manager's OriginalParent to the newly created prefab;
		// it is handed to LocationProgressQue along with the Quest and QuestMainMenu entities.
		Action func = ()=>{
			SystemBase<BattleInfoManager>.Instance.OriginalParent = newpref;
		};
		Utility.LocationProgressQue( new ILocationEntity[]{ LocationEntityBase<Quest>.getInstance(), LocationEntityBase<QuestMainMenu>.getInstance() }, func );
	}
}
//***********************************************

public class VALVORIAAppCharacter : VALVORIADefault
{
	public VALVORIAAppCharacter() : base()
	{
	}

	public override void preAction(){
		base.preAction();
	}
	public override void PostAction(){
		base.PostAction();
		// Both components are added to the new prefab; setElements configures the StatusController
		// from this element and its return value becomes AppChr.Status.
		AppCharacter AppChr = newpref.AddComponent<AppCharacter>();	
		AppChr.Status = (newpref.AddComponent<StatusController>()).setElements(element);
	}
}

public class VALVORIAAppCutinAtlas : VALVORIADefault
{
	public VALVORIAAppCutinAtlas() : base()
	{
	}

	public override void preAction()
	{
		base.preAction();
		string	name = element.resource;
		// int.Parse throws FormatException unless the resource is "ADV_" followed by an integer;
		// after that the name is set to "ADV_0001" for every cut-in atlas.
		int cutin_id = int.Parse( name.Replace("ADV_",string.Empty) );
		element.name = "ADV_0001";
	}
	public override void PostAction()
	{
		base.PostAction();
	}
}
//***********************************************
public class VALVORIAAppCutinSprite : VALVORIADefault
{
	public VALVORIAAppCutinSprite() : base()
	{
	}

	public override void preAction(){
		base.preAction();
		element.Component = "AdvCharacterSettings";
		element.SendMessage = "SetAtlas";
		// Example: CutinID 12 gives "ADV_12,ADV_12" as the SetAtlas parameter.
		element.SendMessage_Parameter = "ADV_" + element.CutinID + ",ADV_" + element.CutinID;
		// White opaque is only a default; a color already set on the element is kept.
		if(element.UISprite_Color == null)
			element.UISprite_Color = "1, 1, 1, 1";
	}
	public override void PostAction(){
		base.PostAction();
	}
}
//***********************************************

public class VALVORIAAppEnemy : VALVORIAAppCharacter
{

	public override void preAction()
	{
		base.preAction();
		if( element.name != null )
		{
			// When an EnemySetting exists for the name, its fields are copied onto the element,
			// and resource is then set to its assetbundle value.
			EnemySetting data = ILoadJsonUserDefault<EnemySetting>.GetInstance().Get(element.name);
			if (data != null)
			{
				MyRefretion.convertRefrection(ref element, data);
				
				element.resource = data.assetbundle;
			}
		}
	}
	public override void PostAction(){
		base.PostAction();
		// base.PostAction has already added AppCharacter, so GetComponent finds it here.
		newpref.tag = "Enemys";
		AppCharacter AppChr = newpref.GetComponent<AppCharacter>();
		EnemySetting data = ILoadJsonUserDefault<EnemySetting>.GetInstance().Get(element.name);
		if ( data != null )
		{
			// Example: "enemy_3" parses to 3; a chrType without the prefix and a number throws
			// FormatException.
			int chrdata_chrkindid	= int.Parse(data.chrType.Replace("enemy_", string.Empty));
			Dictionary<string, MstMonster> mst_mstmaster	= ISettingGetter<JsonData, MstMonster>.GetAll();

			//-------------------------------------------
			// Setting Data
			//-------------------------------------------	
			AppChr.ChrAsset = data.assetbundle;
			string[] s = data.scale.Split ( new char[]{ ','} );
			// scale must hold at least three comma-separated floats, read with a period as the
			// decimal mark whatever the device's culture.
			AppChr.mScale = new Vector3(float.Parse( s[0], CultureInfo.InvariantCulture ), float.Parse( s[1], CultureInfo.InvariantCulture ), float.Parse( s[2], CultureInfo.InvariantCulture ));
			AppChr.mAttack	= data.attack;

			AppChr.mDefence = data.defence;
			AppChr.mAccel	= data.accel;
			AppChr.mAccelSecond	= data.accelSecond;
			AppChr.mSpeedMax= data.speedMax;
			AppChr.mSpeedMaxCoefficient = data.speedMaxCoefficient;
			// Enum.Parse is case-sensitive and throws ArgumentException unless data.sex names an
			// eEnemyCategory member exactly.
			AppChr.mEmCtg = (ChrDefine.eEnemyCategory)Enum.Parse(typeof(ChrDefine.eEnemyCategory), data.sex);
			AppChr.ChrType = data.chrType;
			AppChr.mChrName = data.chrName;
			
			AppChr.mEnemyType = (ChrDefine.eEnemyType)Enum.Parse (typeof(ChrDefine.eEnemyType), data.appEnemyType);
			// Enum.ToObject does not check the number, so an element value with no matching member
			// is stored as is.
			AppChr.mElement =  (ChrDefine.eElement)Enum.ToObject( typeof( ChrDefine.eElement ), data.element );

			AppChr.mAtkTurnMax = data.atkTurnMax;
			AppChr.mAtkTurn = data.atkTurnFirst;

			AppChr.mEntryIdx = data.entryIndex;
			AppChr.mEntryType = data.entryType;
			AppChr.mEntryParamF0 = data.entryParamF0;
			AppChr.mEntryParamF1 = data.entryParamF1;
			AppChr.mEntryParamI0 = data.entryParamI0;
			AppChr.mEntryParamI1 = data.entryParamI1;

			// Each _Origin field and its working field start with the same value from data.
			AppChr.mEnemyAIType_Origin	= data.enemyAIType;
			AppChr.mEnemyAITypeSub = data.enemyAIType_sub;
			AppChr.mEnemyAIType = data.enemyAIType;
			AppChr.mAIParam00 = data.enemyAIParamI0;
			AppChr.mAIParam01 = data.enemyAIParamI1;

			AppChr.mEnemyMoveType_Origin	= data.enemyMoveType;
			AppChr.mEnemyMoveSpdConf_Origin	= data.enemyMoveSpdConf;
			AppChr.mEnemyMoveParamI0_Origin	= data.enemyMoveParamI0;
			AppChr.mEnemyMoveParamI1_Origin	= data.enemyMoveParamI1;
			AppChr.mEnemyMoveParamF0_Origin	= data.enemyMoveParamF0;
			AppChr.mEnemyMoveParamF1_Origin	= data.enemyMoveParamF1;
			
			AppChr.mEnemyMoveTypeSub = data.enemyMoveTypeSub;
			AppChr.mEnemyMoveSpdConfSub = data.enemyMoveSpdConfSub;
			AppChr.mEnemyMoveParamSubI0 = data.enemyMoveParamSubI0;
			AppChr.mEnemyMoveParamSubI1 = data.enemyMoveParamSubI1;
			AppChr.mEnemyMoveParamSubF0 = data.enemyMoveParamSubF0;
			AppChr.mEnemyMoveParamSubF1 = data.enemyMoveParamSubF1;
			
			AppChr.mEnemyMoveType		= data.enemyMoveType;
			AppChr.mEnemyMoveSpdConf	= data.enemyMoveSpdConf;
			AppChr.mEnemyMoveParamI0	= data.enemyMoveParamI0;
			AppChr.mEnemyMoveParamI1	= data.enemyMoveParamI1;
			AppChr.mEnemyMoveParamF0	= data.enemyMoveParamF0;
			AppChr.mEnemyMoveParamF1	= data.enemyMoveParamF1;

			AppChr.mEnemyAttackType_Origin	= data.enemyAttackType;
			AppChr.mEnemyAttackConf_Origin	= data.enemyAttackConf;
			AppChr.mEnemyAttackParamI0_Origin	= data.enemyAttackParamI0;
			AppChr.mEnemyAttackParamI1_Origin	= data.enemyAttackParamI1;
			AppChr.mEnemyAttackParamF0_Origin	= data.enemyAttackParamF0;
			AppChr.mEnemyAttackParamF1_Origin	= data.enemyAttackParamF1;
			AppChr.mBadConditionAtkType_Origin = (ChrDefine.eCondition)Enum.Parse (typeof(ChrDefine.eCondition), data.badConditionAtkType);
			
			AppChr.mEnemyAttackTypeSub = data.enemyAttackTypeSub;
			AppChr.mEnemyAttackConfSub = data.enemyAttackConfSub;
			AppChr.mEnemyAttackParamSubI0 = data.enemyAttackParamSubI0;
			AppChr.mEnemyAttackParamSubI1 = data.enemyAttackParamSubI1;
			AppChr.mEnemyAttackParamSubF0 = data.enemyAttackParamSubF0;
			AppChr.mEnemyAttackParamSubF1 = data.enemyAttackParamSubF1;
			AppChr.mBadConditionAtkTypeSub = (ChrDefine.eCondition)Enum.Parse (typeof(ChrDefine.eCondition), data.badConditionAtkTypeSub);
			
			AppChr.mEnemyAttackType		= data.enemyAttackType;
			AppChr.mEnemyAttackConf		= data.enemyAttackConf;
			AppChr.mEnemyAttackParamI0	= data.enemyAttackParamI0;
			AppChr.mEnemyAttackParamI1	= data.enemyAttackParamI1;
			AppChr.mEnemyAttackParamF0	= data.enemyAttackParamF0;
			AppChr.mEnemyAttackParamF1	= data.enemyAttackParamF1;
			AppChr.mBadConditionAtkType = (ChrDefine.eCondition)Enum.Parse (typeof(ChrDefine.eCondition), data.badConditionAtkType);

			// When no skill setting is found, the SP skill fields keep whatever values the
			// component already had.
			MemberSkillSetting data_msSetting		= LoadJsons_MemberSkillSetting.Get( data.spSkillID1 );
			if (data_msSetting != null)
			{
				AppChr.mSPSkillName = data_msSetting.sp_skill_name;
				AppChr.mSPSkillText = data_msSetting.sp_skill_explain_text;
				AppChr.mSPSkill = (ChrDefine.eSPSkill)Enum.Parse (typeof(ChrDefine.eSPSkill), data_msSetting.sp_skill_categoly);
				AppChr.SPSkillKeepTurn = int.Parse( data_msSetting.sp_skill_turn );
				AppChr.mSPSkillValue01 = float.Parse(data_msSetting.sp_skill_value_1, CultureInfo.InvariantCulture);
				AppChr.mSPSkillValue02 = float.Parse(data_msSetting.sp_skill_value_2, CultureInfo.InvariantCulture);
			}

			TreasureParamSetting data_treasureSetting		= LoadJsons_TreasureParamSetting.Get( data.treasureKindID );
			if (data_treasureSetting != null)
			{
				// The treasure kind is parsed from the ID string, so the ID must also be an
				// eTreasure member name.
				AppChr.mTreasureKind		= (ChrDefine.eTreasure)Enum.Parse(typeof(ChrDefine.eTreasure), data.treasureKindID);
				AppChr.mTreasureMoney		= data.treasureMoney;
			}

			AppChr.mEmWords00	= data.enemyWords00;
			AppChr.mEmWords01	= data.enemyWords01;
			AppChr.mEmWords02	= data.enemyWords02;
			AppChr.mEmWords03	= data.enemyWords03;
			AppChr.mEmWords04	= data.enemyWords04;
			AppChr.mEmWords05	= data.enemyWords05;
			AppChr.mEmVoice00	= data.enemyVoice00;
			AppChr.mEmVoice01	= data.enemyVoice01;
			AppChr.mEmVoice02	= data.enemyVoice02;
			AppChr.mEmVoice03	= data.enemyVoice03;
			AppChr.mEmVoice04	= data.enemyVoice04;
			AppChr.mEmVoice05	= data.enemyVoice05;

		}

		// Children are activated first because GetComponentsInChildren without includeInactive
		// skips inactive objects; they are deactivated again afterwards.
		NGUITools.SetActiveChildren ( newpref, true );

		// anim配下のsortingOrderを0にする
		Transform anim = AppChr.transform.FindChild("anim");
		if( anim )
		{
			SpriteRenderer	sp = null;
			List<Transform> children = new List<Transform>(anim.GetComponentsInChildren<Transform>());
			foreach (var c in children)
			{
				sp	= c.GetComponent<SpriteRenderer>();
				if( sp )
				{
					sp.sortingOrder = 0;
				}
			}
		}

		NGUITools.SetActiveChildren ( newpref, false );
		// The enemy is added to the battle system only after its data and sorting order are set,
		// and even when no EnemySetting was found.
		SystemBase<BattleSystem>.Instance.AddEmList(AppChr);
		LoaderSymbolController.addEnemyPar2();
	}
}
//***********************************************

//***********************************************
public class VALVORIAAppLabeling : VALVORIADefault
{
	protected override void AddComponentList()
	{
		base.AddComponentList();
		// These are static fields, so each labeling prefab overwrites the values set by the
		// previous one; a prefab with no UILabel child throws here.
		AppLabeling.effect_layerObject = parent_transform.gameObject;
		AppLabeling.effect_labelObject = newpref.GetComponentInChildren<UILabel>().gameObject;		
	}
}
//***********************************************
