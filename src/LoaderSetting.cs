/*
 * Holds the loader's configuration in one component. Enums classify log entries, load sources and
 * XML keys. Static tables turn a pathType into a bundle name, a directory prefix and a name format
 * for server or local loading. Read-only properties forward to serializable setting groups edited
 * in the inspector. Awake stores the component in the static instance field, and the static
 * getters plus the NGUI and debug instance getters read through it, so they throw
 * NullReferenceException until that Awake has run. Static tables are built in textual order at
 * type initialization, so AttatchActions can use the scene, prefab and xml tag strings declared
 * before it, and Start sends a session start unless review_bool is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// ローダーの設定
/// </summary>
/// <remarks>
/// パス等ゲーム固有の情報を含む
/// </remarks>
public class LoaderSetting : LoaderSetting_Method
{
	/// <summary>
	/// Kinds of log entry. The static LogAvtivity property returns a list of these values taken
	/// from setting_LogActivity, described as the kinds that get output.
	/// </summary>
	public enum LoggerType
	{
		/// <summary>
		/// None is 0, so it is what a field of this type holds before anything is assigned.
		/// </summary>
		None,
		LOGIN,
		LOGOUT,
		QUIT,
		RESULTCODE,
		ERROR,
		WARNING,
		LOG,
		RECOVERACTION,
		ONCLICK,
		ONDOUBLECLICK,
		CHANGESTATE,
		TUTORIAL,
		BROKEN_SAVE,
		WS_NETWORK,
	}

	/// <summary>
	/// ロードストリーミング時の除外するクエスト設定
	/// </summary>
	public enum LoadStreaming_Exclusion_Type
	{
		/// <summary>
		/// 強制ダウンロードしないでローカルファイルから読み込む
		/// </summary>
		None,
		
		/// <summary>
		/// ダウンロードしないクエストはローカルデータ読み込みしてサーバーを無視する
		/// </summary>
		FilterFile,
		
		/// <summary>
		/// ダウンロードしないクエストはサーバーデータ読み込みしてローカルを無視する
		/// </summary>
		FilterServer,
	};

	/// <summary>
	/// アセットバンドルのリストの名前のタイプ
	/// </summary>
	public enum AssetBundleListNameType : int
	{
		/// <summary>
		/// The explicit values keep the numbers fixed. Unity stores enum fields such as
		/// Current_AssetBundleList_Name as integers, so renumbering would change what saved
		/// inspector data means.
		/// </summary>
		Common = 0,
		Debug1 = 1,
	}

	/// <summary>
	/// アセットバンドルのダウンロードタイミング
	/// </summary>
	/// <remarks>
	/// 1.0.11現在の仕様：アセットバンドルリストはAPIでプレロード
	/// </remarks>
	public enum AssetBundleDownloadTiming : int
	{
		/// <summary>
		/// ローディング前（起動時）にアセットバンドルをロードする
		/// </summary>
		LoginAtReload	= 0,

		/// <summary>
		/// ローディング後にアセットバンドルをロードする
		/// </summary>
		LoginAtReady	= 1,
	}

	/// <summary>
	/// XMLファイルとしてインポートするキー
	/// </summary>
	/// <remarks>
	/// 異国語引き継ぎは、過去の経緯があり未整備
	/// </remarks>
	public enum XmlKeys : int
	{
		/// <summary>
		/// content is pinned to 0 and the rest count up from it, so elements is 1 and wavetype is
		/// 7. Inserting a member shifts every later value and anything that casts these keys to
		/// int.
		/// </summary>
		content				= 0,
		elements,					//!< ウィジェット/JSONLoader/XmlLoader
		databind,					//!< データバインドの有無
		item,						//!< 異国語引き継ぎは、過去の経緯があり未整備
		basedir,					//!< 異国語引き継ぎは、過去の経緯があり未整備
		decorat,					//!< アタッチクラスの有無
		assetbundle,				//!< アセットバンドル
		wavetype,					//!< WaveScreenSwitchPanels.WavePanelTypeで指定するタイプ
	};

	/// <summary>
	/// ローダーが読み込むデータのタイプ
	/// </summary>
	/// <remarks>
	/// ネットワークからの情報取得を含む
	/// パスやファイル名から中継して情報を生成したいときに有効
	/// </remarks>
	public enum pathType : int
	{
		/// <summary>
		/// Values run from 0 (Prefab) to 13 (PrefabParts). Each of the five static dictionaries
		/// (bundlename, filepath, apiname, filepath_local and apiname_local) has an entry for all
		/// fourteen. A new member therefore needs an entry in every one of them, or an indexer
		/// lookup for it throws KeyNotFoundException.
		/// </summary>
		Prefab,					//!< XMLで表されたパーツプレハブ
		/// <summary>
		/// Both Scene formats use only {0}, and String.Format ignores extra arguments. With
		/// "UriOfScene/" as the argument, "{0}UriOfScene.xml" gives "UriOfScene/UriOfScene.xml"
		/// whatever name is passed second.
		/// </summary>
		Scene,					//!< XMLで表されたシーン
		/// <summary>
		/// Xml maps to Text_Default in bundlename and is in InAssetBundle. Its local name adds .xml
		/// to the server format, so "{0}UriOfXml_{1}" becomes "{0}UriOfXml_{1}.xml" under
		/// "UriOfXml/".
		/// </summary>
		Xml,					//!< 使うときもあるからXMLファイルのまま
		/// <summary>
		/// A message name such as Message_BootFrame, which "{0}Message_{1}" yields when {0} is
		/// empty and {1} is BootFrame, is also a key in textasset_bundlename, which assigns it to
		/// UI_Preload.
		/// </summary>
		Messages,				//!< 使うときもあるからXMLファイルのまま
		/// <summary>
		/// The only kind given "AssetBundle/" in both filepath and filepath_local. It is listed in
		/// local_pathtype and, like the other three asset bundle kinds, has an empty bundlename
		/// entry.
		/// </summary>
		AssetBundleFromLocal,	//!< ローカルからダウンロードしたアセットバンドル
		/// <summary>
		/// Listed in www_pathtype. Its server format orders four arguments as {0}{2}/{3}/{1}, so
		/// formatting with "A", "B", "C", "D" gives "AC/D/B.unity3d". The local format
		/// "{0}{1}.unity3d" gives "AB.unity3d" from the same arguments. Both of its directory
		/// entries are empty.
		/// </summary>
		AssetBundleFromWWW,		//!< サーバーからダウンロードしたアセットバンドル
		/// <summary>
		/// Both list kinds share the name format "{0}AssetBundleList_{1}.xml" on server and local.
		/// The WWW one is in www_pathtype, yet it still has "AssetBundle/" as its local directory.
		/// </summary>
		AssetBundleList_Of_WWW,	//!< アセットバンドルのリストをサーバーからダウンロードしたXML
		AssetBundleList_Of_Local,//!< アセットバンドルのリストをローカルからダウンロードしたXML
		/// <summary>
		/// The only kind whose local name ends in .txt rather than .xml. Its local directory is
		/// "Json/".
		/// </summary>
		Json,				 	//!< JSONファイル
		/// <summary>
		/// Uses "{0}index.php{1}" on both sides, with empty directory entries, so the whole path
		/// comes from the format arguments. It is in www_pathtype but maps to Text_Default in
		/// bundlename.
		/// </summary>
		www,					//!< サーバーからダウンロードした情報
		/// <summary>
		/// Sequence and message files use the Adv_ and Txt_ prefixes and are stored locally under
		/// "AdvSequence/" and "AdvText/". Both kinds are in InAssetBundle.
		/// </summary>
		VSequence,				//!< ビジュアルシーケンスのシーケンスファイル
		VSequenceMessage,		//!< ビジュアルシーケンスのメッセージファイル
		/// <summary>
		/// Shares the UriOfPrefab_ name format with Prefab, but its local directory is
		/// "UriOfQuest/", so the same name argument resolves to a different folder when loading
		/// locally.
		/// </summary>
		Quest,					//!< シーケンスで使ってたからでこのままクエスト
		/// <summary>
		/// Has no fixed prefix: its names are just "{0}{1}" and "{0}{1}.xml" under "UriOfPrefab/".
		/// Unlike Prefab and Quest, it is not in InAssetBundle.
		/// </summary>
		PrefabParts,			//!< シーケンスで使ってたからやっぱりこのままパーツ
	};



	//--------------------------------------------------------------------------------
	// const 値
	//--------------------------------------------------------------------------------
	/// <summary>オーディオのフェードアウト時間</summary>
	public const float audio_fadeout_time = 60.0f;

	/// <summary>
	/// Paired app id and key constants per platform, with the test_ prefixed constants forming a
	/// parallel set. C# copies const values into every assembly that reads them, so changing one
	/// needs those assemblies rebuilt.
	/// </summary>
	public const int android_appid = 0;
	public const string android_appkey = "YOUR_ANDROID_APP_KEY";
	public const int ios_appid = 0;
	public const string ios_appkey = "YOUR_IOS_APP_KEY";

	public const int test_android_appid = 0;
	public const string test_android_appkey = "YOUR_TEST_ANDROID_APP_KEY";
	public const int test_ios_appid = 0;
	public const string test_ios_appkey = "YOUR_TEST_IOS_APP_KEY";

	/// <summary>
	/// An instance field, not static, defaulting to Common (0). Unity serializes it with the
	/// component, so a value set in the inspector replaces this default.
	/// </summary>
	public AssetBundleListNameType Current_AssetBundleList_Name = AssetBundleListNameType.Common;



	//--------------------------------------------------------------------------------
	// static 値
	//--------------------------------------------------------------------------------
	/// <summary>インスタンス</summary>
	public static LoaderSetting		instance;

	/// <summary> KTIDにBNG端末情報を含める </summary>
	public bool USE_GARRIREX_IXDARIO = false;

	/// <summary> KTIDのエラー復帰を自動で行うかどうかの設定 </summary>
	public bool USE_ACCOUNT_MEMORY = false;

	/// <summary> 闇招魂等で使っているアカウントメモリとは別に処理する </summary>
	public bool USE_IXDARIO_CUSTOM_BACKUP_ID = false;

	/// <summary> バックアップIDの内容 </summary>
	public string IXDARIO_CUSTOM_BACKUP_ID = "01234567890123456789";

	//--------------------------------------------------------------------------------
	/// <summary>バージョン表示</summary>
	public static readonly string	library_version = "1.0.3515";
	
	/// <summary>
	/// ターゲットのフレームレート
	/// </summary>
	/// <remarks>
	/// ここで設定した時は、Application.targetFrameRateが-1だったら設定する仕様
	/// Application.targetFrameRateで参照している場合、上書きされてしまう可能性がある
	/// Android等で30fpsが求められる場合もインスペクターでの変更が必要
	/// </remarks>
	public int							targetFrameRate = 60;

	/// <summary>自分の持っているアプリID</summary>
	public string	APP_ID = string.Empty;
	/// <summary>自分の持っているアプリID</summary>
	public string	android_bundleIdentifier = string.Empty;

	/// <cref cref="getDefaultFont"  />
	[SerializeField]
	private Font	_getDefaultFont;

	/// <summary>デフォルトのフォントを指定する</summary>
	public string	DefaultFont = "UI/Fonts/FOT-MatissePro-EB";

	/// <summary> 小さい解像度でのデバックをおこなう </summary>
	public bool screen_debuging
	{
		// The screen properties read setting_ScreenSize on this object rather than on instance,
		// and cache nothing, so each read reflects the group's current values.
		get{ return setting_ScreenSize.screen_debuging; }
	}
	/// <summary> 縦横比、縦基準、横基準、固定解像度（任意） </summary>
	public UIRoot.Scaling screen_scalingStyle
	{
		// Defaults to UIRoot.Scaling.Flexible in Setting_ScreenSize and is passed through as the
		// NGUI enum value.
		get{ return setting_ScreenSize.screen_scalingStyle; }
	}
	/// <summary> 基準解像度（高さ pixel）端末に依存しない </summary>
	public int screen_manualHeight
	{
		// Defaults to 1280 in Setting_ScreenSize, against a width of 720, so the reference layout
		// is taller than it is wide.
		get{ return setting_ScreenSize.screen_manualHeight; }
	}

	/// <summary> 基準解像度（幅 pixel） 端末に依存しない </summary>
	public int screen_manualWidth
	{
		get{ return setting_ScreenSize.screen_manualWidth; }
	}
	
	//--------------------------------------------------------------------------------
	// assetbundle関係
	//--------------------------------------------------------------------------------
	public static string assetbundle_content_major_version
	{
		// Static, and reads instance.assetBundleContentsStrings, so calling it before a
		// component's Awake has set instance throws NullReferenceException. The content getters
		// that follow share this requirement.
		get{ return instance.assetBundleContentsStrings.assetbundle_content_major_version; }
	} 

	public static string assetbundle_content_cache_key
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_content_cache_key; }
	} 

	public static string assetbundle_content_preloadid
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_content_preloadid; }
	} 

	public static string assetbundle_content_builtinid
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_content_builtinid; }
	} 

	public static string assetbundle_content_tutorialid
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_content_tutorialid; }
	} 

	public static string assetbundle_content_id
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_content_id; }
	} 

	public static string assetbundle_node
	{
		get{ return instance.assetBundleContentsStrings.assetbundle_node; }
	} 

	/// <summary> キャッシュファイルを保持する </summary>
	public bool	ASSETBUNDLE_KEEP_CACHEFILE
	{
		// The group field is named KEEP_CACHEFILE; only the forwarding property carries the
		// ASSETBUNDLE_ prefix. It defaults to true.
		get{ return setting_AssetBundleLoad.KEEP_CACHEFILE; }
	}

	/// <summary> ゲームから抜けたときに設定する、自動でアセットバンドルを解放するまでの時間 </summary>
	public float	ASSETBUNDLE_DELETE_TIME
	{
		// Defaults to 5.0 in Setting_AssetBundleLoad. The check interval below defaults to 120.0.
		get{ return setting_AssetBundleLoad.ASSETBUNDLE_DELETE_TIME; }
	}

	/// <summary> アセットバンドルの終了判定をチェックするインターバル </summary>
	public float ASSETBUNDLE_CHECK_INTERVALTIME
	{
		get{ return setting_AssetBundleLoad.ASSETBUNDLE_CHECK_INTERVALTIME; }
	}
	/// <summary>
	/// アセットバンドルのってくるときの方法
	/// </summary>
	public LoadAssetBundle.CreateFrom	USING_ASSETBUNDLE_CREATEFROMTYPE
	{
		// Defaults to LoadAssetBundle.CreateFrom.File in the group.
		get { return setting_AssetBundleLoad.USING_ASSETBUNDLE_CREATEFROMTYPE; }
	}
	/// <summary>アセットバンドルのダウンロード処理を使用する</summary>
	public bool		USING_ASSETBUNDLE_DLFROM_WWW
	{
		// USING_DLFROM_WWW and USING_OPENFROM_WWW are separate switches in the group, and both
		// default to true.
		get { return setting_AssetBundleLoad.USING_DLFROM_WWW; }
	}
	/// <summary>アセットバンドルを展開(WWW.LoadFromCacheOrDownload)することを許可する</summary>
	public bool		USING_ASSETBUNDLE_OPENFROM_WWW
	{
		get { return setting_AssetBundleLoad.USING_OPENFROM_WWW; }
	}

	/// <summary> アセットバンドルのダウンロードタイミング <see cref="AssetBundleDownloadTiming" /> </summary>
	public AssetBundleDownloadTiming	ASSETBUNDLE_DOWNLOAD_TIMING
	{
		// The group field has no initializer, so it starts at LoginAtReload (0) unless the
		// inspector sets it.
		get { return setting_AssetBundleLoad.ASSETBUNDLE_DOWNLOAD_TIMING; }
	}		

	/// <summary> ユーザアカウントがない状態でLoginできるか </summary>
	public bool ASSETBUNDLE_isLoginAtReady
	{
		// Derived rather than stored: it is true only when ASSETBUNDLE_DOWNLOAD_TIMING is
		// LoginAtReady, so it follows that one setting.
		get { return setting_AssetBundleLoad.isLoginAtReady; }
	}	

	/// <summary> ダウンロード後のファイルにハッシュ値がついているかどうかのチェックをサボりたい時用 </summary>
	public bool USE_HASH_OF_FILEPATH
	{
		// Defaults to true in Setting_AssetBundleLoad.
		get { return setting_AssetBundleLoad.USE_HASH_OF_FILEPATH; }
	}

	//--------------------------------------------------------------------------------
	// アセットバンドル名
	//--------------------------------------------------------------------------------
	public static string battleicon_asset
	{
		// The asset name getters are static and read instance.setting_AssetBundleFilename. They
		// return the names held by the stored component, whichever object the caller has.
		get { return instance.setting_AssetBundleFilename.battleicon_asset; }
	}

	public static string collider_asset
	{
		get { return instance.setting_AssetBundleFilename.collider_asset; }
	}

	public static string cutin_asset
	{
		get { return instance.setting_AssetBundleFilename.cutin_asset; }
	}

	public static string cutin_enemy_asset
	{
		get { return instance.setting_AssetBundleFilename.cutin_enemy_asset; }
	}

	public static string cutin_player_asset
	{
		get { return instance.setting_AssetBundleFilename.cutin_player_asset; }
	}

	public static string character_asset
	{
		get { return instance.setting_AssetBundleFilename.character_asset; }
	}

	public static string effect_asset
	{
		get { return instance.setting_AssetBundleFilename.effect_asset; }
	}

	/// <summary>
	/// With defaults this is "UI_Preload", the same bundle as preload_asset, the single
	/// loadfromlocal_bundlename entry and every textasset_bundlename value.
	/// </summary>
	public static string sound_asset_preload
	{
		get { return instance.setting_AssetBundleFilename.sound_asset_preload; }
	}

	public static string sound_asset_se
	{
		get { return instance.setting_AssetBundleFilename.sound_asset_se; }
	}

	public static string sound_asset_bgm
	{
		get { return instance.setting_AssetBundleFilename.sound_asset_bgm; }
	}

	public static string sound_asset_voice
	{
		get { return instance.setting_AssetBundleFilename.sound_asset_voice; }
	}

	public static string sound_asset_se_defaultclip
	{
		get { return instance.setting_AssetBundleFilename.sound_asset_se_defaultclip; }
	}

	public static string ui_quest_asset
	{
		get { return instance.setting_AssetBundleFilename.ui_quest_asset; }
	}

	public static string quest_asset
	{
		get { return instance.setting_AssetBundleFilename.quest_asset; }
	}

	public static string battleicon_small_asset
	{
		get { return instance.setting_AssetBundleFilename.battleicon_small_asset; }
	}

	public static string menuicon_asset
	{
		get { return instance.setting_AssetBundleFilename.menuicon_asset; }
	}

	public static string resultboss_atlas_asset
	{
		// The property name ends in _asset, but the group field it reads is resultboss_atlas.
		get { return instance.setting_AssetBundleFilename.resultboss_atlas; }
	}

	public static string item_asset
	{
		get { return instance.setting_AssetBundleFilename.item_asset; }
	}

	/// <summary>
	/// Each voice getter returns one bundle name, and every voice set in the group has a battle
	/// variant and a system variant.
	/// </summary>
	public static string voice_koro_battle_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_koro_battle_asset; }
	}

	public static string voice_koro_system_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_koro_system_asset; }
	}

	public static string voice_karasuma_battle_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_karasuma_battle_asset; }
	}

	public static string voice_karasuma_system_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_karasuma_system_asset; }
	}

	public static string voice_bitch_battle_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_bitch_battle_asset; }
	}

	public static string voice_bitch_system_asset
	{
		get { return instance.setting_AssetBundleFilename.voice_bitch_system_asset; }
	}

	//--------------------------------------------------------------------------------
	// NGUI関係
	//--------------------------------------------------------------------------------
	public bool NGUI_Default_WidgetAreStatic
	{
		// These NGUI getters are instance properties, yet they read instance.setting_NguiParameter
		// rather than this object's own group. On any LoaderSetting object they return the values
		// of the component last stored by Awake.
		get { return instance.setting_NguiParameter.NGUI_Default_WidgetAreStatic; }
	}

	public int Ngui_Interval_OnHover
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_OnHover; }
	}

	public int Ngui_Interval_OnPress
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_OnPress; }
	}

	public int Ngui_Interval_OnSelect
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_OnSelect; }
	}

	/// <summary>
	/// Defaults to 5 in Setting_NguiParameter, as does Ngui_Interval_Long_OnClick; the other
	/// intervals default to 0.
	/// </summary>
	public int Ngui_Interval_OnClick
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_OnClick; }
	}

	public int Ngui_Interval_OnDoubleClick
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_OnDoubleClick; }
	}

	public int Ngui_Interval_Long_OnHover
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_Long_OnHover; }
	}

	public int Ngui_Interval_Long_OnClick
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_Long_OnClick; }
	}

	public int Ngui_Interval_Long_OnLongPress
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_Long_OnLongPress; }
	}

	public int Ngui_Interval_Long_OnDrag
	{
		get { return instance.setting_NguiParameter.Ngui_Interval_Long_OnDrag; }
	}

	//--------------------------------------------------------------------------------
	// ログ・デバッグ関係
	//--------------------------------------------------------------------------------
	/// <summary>出力するログの種類</summary>
	public static List<LoggerType> LogAvtivity
	{
		// Static, and read through instance. The list comes from the setting_LogActivity group.
		get { return instance.setting_LogActivity.LogAvtivity; }
	}

	public bool Debug_Api_Custom_Use
	{
		// Like the NGUI getters, the debug flag getters read through instance rather than through
		// this object.
		get { return instance.setting_Debug_Flags.Debug_Api_Custom_Use; }
	}

	public bool Debug_Excep_GetResourceDownloadSignedUrl
	{
		get { return instance.setting_Debug_Flags.Debug_Excep_GetResourceDownloadSignedUrl; }
	}

	public bool Debug_Excep_AssetBundleList
	{
		get { return instance.setting_Debug_Flags.Debug_Excep_AssetBundleList; }
	}

	public bool Debug_Accept_AssetBundle_Error
	{
		get { return instance.setting_Debug_Flags.Debug_Accept_AssetBundle_Error; }
	}
	
	/// <summary>昔のPanelAnimationのフェードアウト時間（変更しつつあるので、参考に残しておく）</summary>
	public static float	screenfilter_time { get{ return instance._screenfilter_time; } }

	/// <summary>画面遷移時に使われるスクリーンフィルタのフェードアウト時間 </summary>
	[SerializeField]
	private float	_screenfilter_time		= 0.2f;
	
	/// <summary>ローダーが消えるまでのルーチンを待つ時間</summary>
	public static float	loader_remove_latetime	{ get{ return instance._loader_remove_latetime; } }

	/// <summary> プレハブ生成時に設定されるパーツの名前 (bt_endはボタン) </summary>
	public static readonly string	VALVORIAAttachEventName	= "APEvent_{0}";

	/// <summary>起動時のローダーの設定 </summary>
	[SerializeField]
	private float	_loader_remove_latetime	= 0.2f;

	/// <summary> ロードストリーミング時の除外するクエスト設定 </summary>
	public LoadStreaming_Exclusion_Type Debug_LoadStreaming_Filter	= LoadStreaming_Exclusion_Type.None;

	/// <summary> ロードストリーミング取得キューに入れない </summary>
	public bool	Debug_LoadStreaming	= false;

	/// <summary> ロードストリーミングを長い文字列でテストする </summary>
	public bool Debug_LoadStreaming_LargeString	= false;

	/// <summary> プレハブまで生成する(0:以下) </summary>
	public int Debug_LoadPrefab_Level = 0;


	/// <summary>Mainflameで実行されるタスク</summary>
	public static IMainframeUpdateTask[]	mainframe_update_task = new IMainframeUpdateTask[]
	{
		new MUTaskCheckState(),
		new MUTaskCheckQue(),
		new MUTaskCheckFps(),
	};
	/// <summary>FPSラベルの更新間隔</summary>
	public static readonly float check_fps_interval				= 0.1f;
	/// <summary>ロード進捗状態ラベルの更新間隔</summary>
	public static readonly float check_state_interval			= 0.1f;

	/// <summary>ロードを再試行する回数</summary>
	public static readonly int	tryloop_max_try					= 0;
	/// <summary>ロードストリーミングを実施する負荷軽減時間</summary>
	public static readonly float debug_load_streaming_sleeptime	= 0.0f;
	/// <summary>ロードストリーミングを実施する負荷軽減時間(通常)</summary>
	public static readonly float load_streaming_sleeptime		= 0.1f;

	/// <summary>ダウンロード進捗状態ラベル書式</summary>
	public static readonly string	download_progress_format		= "Download ...{0}%";
	
	/// <summary>デフォルトアセットバンドル名</summary>
	public static readonly string	defaultbundle_effect			= "Prefabs_Effect_mm_Default";

	/// <summary>xmindファイルのタグ：phone_scene</summary>
	public static readonly string	scene							= ":LoadScenes";
	/// <summary>xmindファイルのタグ：phone_prefab</summary>
	public static readonly string	prefab							= ":LoadPrefabs";
	/// <summary>xmindファイルのタグ：phone_xml</summary>
	public static readonly string	xml								= ":LoadXMLs";

	/// <summary>プレハブのパーツ名</summary>
	public static readonly string	panelname_common				= "Common";

	/// <summary>xmindファイルのロケーション指定：ルート</summary>
	public static readonly string	locationroot					= "/*";

	/// <summary>任意アタッチ有効設定</summary>
	public static bool		AttatchActionsUse	= false;
	/// <summary>任意ローダーを呼び出す辞書</summary>
	public static Dictionary<string, System.Type>		AttatchActions		= new Dictionary<string, System.Type >()
	{
		{scene,		typeof(LoadScenes)},
		{prefab,	typeof(LoadPrefabs)},
		{xml,		typeof(LoadXMLs)},
	};

	/// <summary> 解像度解析のインターバル時間 </summary>
	public static readonly float	sync_screen_size_interval		= 0.1f;

	//--------------------------------------------------------------------------------
	// ticker関係
	//--------------------------------------------------------------------------------
	/// <summary>ウィンドウに通知するテロップの動き1フレームの座標移動距離</summary>
	public static readonly Vector3	ticker_speed					= Vector3.right * 0.01f * -1.0f;
	/// <summary>ウィンドウに通知するテロップの動き1フレームの時間</summary>
	public static readonly float	ticker_time						= 0.01f;
	/// <summary>ウィンドウに通知するテロップの動き繰り返し回数</summary>
	public static readonly int		ticker_repeat					= 1;
	/// <summary>ウィンドウに通知するテロップの動き繰り返し間隔</summary>
	public static readonly float	ticker_repeat_wait				= 1.0f;
	/// <summary>ウィンドウに通知するテロップの動きスタート前の待機時間</summary>
	public static readonly float	ticker_start_wait				= 0.75f;


	//--------------------------------------------------------------------------------
	// シーケンス関係
	//--------------------------------------------------------------------------------
	/// <summary>シーケンス待機のインターバル</summary>
	public static float		loader_sequence_check_interval = 0.5f;
	/// <summary>演出の同時可能最大数</summary>
	public static int		ACCESS_CACHE_USE_MAX = 2;

	/// <summary>画面比</summary>
	public Setting_ScreenSize	setting_ScreenSize;

	/// <summary>アセットバンドルのコンテンツ</summary>
	public AssetBundleContentsStrings assetBundleContentsStrings;

	/// <summary>アセットバンドルやり方の設定</summary>
	public Setting_AssetBundleLoad	setting_AssetBundleLoad;

	/// <summary>アセットバンドルのバージョンの文字</summary>
	public Setting_AssetBundleFilename	setting_AssetBundleFilename;

	/// <summary>NGUI関連設定</summary>
	public Setting_NguiParameter	setting_NguiParameter;

	/// <summary>ログの出力関連設定</summary>
	public Setting_LogActivity		setting_LogActivity;

	/// <summary>API発行の挙動関連設定</summary>
	public Setting_Debug_Flags		setting_Debug_Flags;

	/// <summary> Unityでのパーテイトラック再現テストをおこなう </summary>
	public bool	PartyTrackTest		= false;

	/// <summary>使用するボイスのアセットバンドル名</summary>
	public string mUseVoiceAssetName = string.Empty;

	/// <summary>
	/// Each component creates its own ActionsOfVALVORIADefault at construction. Replacing the object at
	/// runtime affects only this component.
	/// </summary>
	public IActionsOfVALVORIA		ClassActioinsOfVALVORIA = new ActionsOfVALVORIADefault();

	/// <cref cref="IMainframeUpdateTaskSetting"/>
	public IMainframeUpdateTaskSetting	mIMainframeUpdateTask;

	//--------------------------------------------------------------------------------
	// 起動時
	//--------------------------------------------------------------------------------
	private void Awake()
	{
		// Each Awake overwrites the static field, so with several components the last one to wake
		// wins. Unity does not fix the Awake order across objects, so another component's Awake
		// that reads a static getter here may still find instance null.
		instance = this;
	}


	/// <summary>
	/// デフォルトのフォント
	/// </summary>
	public Font	getDefaultFont
	{
		// A lazy getter. A font assigned in the inspector is returned as is; otherwise the font is
		// loaded from the path in instance.DefaultFont and cached in the serialized field.
		get
		{
			// Unity's null comparison also matches a destroyed Font, which triggers a reload. If
			// the load yields null, the load is tried again on every read.
			if (_getDefaultFont == null)
			{
				// Uses instance.DefaultFont, not this object's DefaultFont, so the path comes from
				// the stored component.
				_getDefaultFont	= FactoryPrefab.Load<Font>(instance.DefaultFont);
			}

			return _getDefaultFont;
		}
	}

	/// <summary> データバージョン (ログ送信データ) </summary>
	public string	LOG_DATA_VERSION	= "1406100001";

	/// <summary> データバージョン (アカウント用セーブデータ) </summary>
	public string	SAVEGAME_ACCOUNT	= "1403190005";

	/// <summary> データバージョン </summary>
	public string	SAVEGAME_VERSION	= "1403190005";

	/// <summary> アプリケーションクライアント バージョン </summary>
	public string	CLIENT_VERSION		= "1.01.00";

	/// <summary>
	/// NonSerialized keeps Unity from saving or showing this field, so it starts from its
	/// initializer and no inspector value can replace it.
	/// </summary>
	[System.NonSerialized]
	public string	COPYRIGHT_STRING	= "2014 Evnodor Co., Ltd. All Rights reserved.";

	/// <summary>ローディング画面表示時間</summary>
	public float	LOADING_DIALOG_TIME	= 0.5f;

	/// <summary> 表示遅延時間　-1は無限 </summary>
	[SerializeField]
	public int		expirationDelay				= -1;
	/// <summary> 最大 自由空き容量 -1は無限 </summary>
	[SerializeField]
	public int		maximumAvailableDiskSpace	= -1;

	//--------------------------------------------------------------------------------
	// チュートリアル完了の通知ID
	//--------------------------------------------------------------------------------
	#region チュートリアル完了の通知ID
	private int[]	ios_tutorial_complete	= new int[]{
		17263,
		17273,
		17274,
		17275
	};
	/// <summary>
	/// The Android counterpart of the ios array above it. Each of the four arrays in this region
	/// holds four ids.
	/// </summary>
	private int[]	android_tutorial_complete	= new int[]{
		17262,
		17270,
		17271,
		17272
	};


	/// <summary>
	/// The test_ arrays mirror the two arrays above, one per platform, just as the test_ app
	/// constants mirror the others.
	/// </summary>
	private int[]	test_ios_tutorial_complete	= new int[]{
		17260,
		17264,
		17265,
		17266
	};
	private int[]	test_android_tutorial_complete	= new int[]{
		17261,
		17267,
		17268,
		17269
	};
	#endregion

	/// <summary>アセットバンドルに含まれるパスタイプ</summary>
	public static List<pathType>	InAssetBundle	= new List<pathType>()
	{
		pathType.Json,
		pathType.Messages,
		pathType.Prefab,
		pathType.Scene,
		pathType.Xml,
		pathType.Quest,
		pathType.VSequence,
		pathType.VSequenceMessage,
	};

	/// <summary>初期化時にローカルファイルから読み込むアセットバンドル</summary>
	public static readonly List<string>	loadfromlocal_bundlename	= new List<string>()
	{
		"UI_Preload",
	};

	/// <summary>ファイルの名前と使用するアセットバンドルの対応辞書</summary>
	public static readonly Dictionary<string, string>	textasset_bundlename	= new Dictionary<string, string>()
	{
		{"Message_BackGroundFrame",		"UI_Preload"},
		{"Message_BootFrame",			"UI_Preload"},
		{"Message_AssetBundleLoading",	"UI_Preload"},
		{"Message_AssetBundlePreLoading",	"UI_Preload"},
		{"Message_AssetBundleTutorialLoading",	"UI_Preload"},

		{"UriOfPrefab_BackGroundFrame",	"UI_Preload"},
		{"UriOfPrefab_BootFrame",		"UI_Preload"},
		{"UriOfPrefab_AssetBundleLoading",	"UI_Preload"},
		{"UriOfPrefab_AssetBundlePreLoading",	"UI_Preload"},
		{"UriOfPrefab_AssetBundleTutorialLoading",	"UI_Preload"},
		{"UriOfPrefab_Takeover",		"UI_Preload"},
		{"UriOfPrefab_ServerMaintenance",		"UI_Preload"},
	};

	/// <summary>WWWの参照先を参照しているパスタイプ</summary>
	public static List<pathType>	www_pathtype	= new List<pathType>()
	{
		pathType.www,
		pathType.AssetBundleFromWWW,
		pathType.AssetBundleList_Of_WWW,
	};
	/// <summary>ローカルファイルの参照先を参照しているパスタイプ</summary>
	public static List<pathType>	local_pathtype	= new List<pathType>()
	{
		pathType.AssetBundleList_Of_Local,
		pathType.AssetBundleFromLocal,
	};

	/// <summary>すべてのローダー対象の生成先を確認するタイプ</summary>
	//	---------------------------------
	//	wwwはpathstypeで指定
	//	---------------------------------
	public static Dictionary<pathType, string>	bundlename	= new Dictionary<pathType, string>()
	{
		{pathType.Prefab,					"Text_Default"}, 
		{pathType.Scene,					"Text_Default"},
		{pathType.Xml,						"Text_Default"},
		{pathType.Messages,					"Text_Default"},
		{pathType.AssetBundleFromLocal,		string.Empty},
		{pathType.AssetBundleFromWWW,		string.Empty},
		{pathType.AssetBundleList_Of_WWW,	string.Empty},
		{pathType.AssetBundleList_Of_Local, string.Empty},
		{pathType.Json,						"Text_Default"},
		{pathType.www,						"Text_Default"},

		{pathType.VSequence,				"Text_Default"},
		{pathType.VSequenceMessage,			"Text_Default"},
		{pathType.Quest,					"Text_Default"},
		{pathType.PrefabParts,				"Text_Default"},
	};


	/// <summary> APIからファイル送りする時に開始するパス </summary>
	public static Dictionary<pathType, string>	filepath	= new Dictionary<pathType, string>()
	{
		{pathType.Prefab,					string.Empty}, 
		{pathType.Scene,					string.Empty},
		{pathType.Xml,						string.Empty},
		{pathType.Messages,					string.Empty},
		{pathType.AssetBundleFromLocal,		"AssetBundle/"},
		{pathType.AssetBundleFromWWW,		string.Empty},
		{pathType.AssetBundleList_Of_WWW,	string.Empty},
		{pathType.AssetBundleList_Of_Local,	string.Empty},
		{pathType.Json,						string.Empty},
		{pathType.www,						string.Empty},

		{pathType.VSequence,				string.Empty},
		{pathType.VSequenceMessage,			string.Empty},
		{pathType.Quest,					string.Empty},
		{pathType.PrefabParts,				string.Empty},
	};

	/// <summary> Webに存在する呼び出し名 </summary>
	public static Dictionary<pathType, string>	apiname	= new Dictionary<pathType, string>()
	{
		{pathType.Prefab,					"{0}UriOfPrefab_{1}"}, 
		{pathType.Scene,					"{0}UriOfScene"},
		{pathType.Xml,						"{0}UriOfXml_{1}"},
		{pathType.Messages,					"{0}Message_{1}"},
		{pathType.AssetBundleFromLocal,		"{0}{1}.unity3d"},
		{pathType.AssetBundleFromWWW,		"{0}{2}/{3}/{1}.unity3d"},
		{pathType.AssetBundleList_Of_WWW,	"{0}AssetBundleList_{1}.xml"},
		{pathType.AssetBundleList_Of_Local,	"{0}AssetBundleList_{1}.xml"},
		{pathType.Json,						"{0}LoadJsons_{1}"},
		{pathType.www,						"{0}index.php{1}"},
		
		{pathType.VSequence,				"{0}Adv_{1}"},
		{pathType.VSequenceMessage,			"{0}Txt_{1}"},
		{pathType.Quest,					"{0}UriOfPrefab_{1}"},
		{pathType.PrefabParts,				"{0}{1}"},
	};

	/// <summary> ローカルファイルを使用する時に開始するパス </summary>
	public static Dictionary<pathType, string>	filepath_local	= new Dictionary<pathType, string>()
	{
		{pathType.Prefab,					"UriOfPrefab/"}, 
		{pathType.Scene,					"UriOfScene/"},
		{pathType.Xml,						"UriOfXml/"},
		{pathType.Messages,					"Message/"},
		{pathType.AssetBundleFromLocal,		"AssetBundle/"},
		{pathType.AssetBundleFromWWW,		string.Empty},
		{pathType.AssetBundleList_Of_WWW,	"AssetBundle/"},
		{pathType.AssetBundleList_Of_Local,	"AssetBundle/"},
		{pathType.Json,						"Json/"},
		{pathType.www,						string.Empty},
		
		{pathType.VSequence,				"AdvSequence/"},
		{pathType.VSequenceMessage,			"AdvText/"},
		{pathType.Quest,					"UriOfQuest/"},
		{pathType.PrefabParts,				"UriOfPrefab/"},
	};
	/// <summary> ローカルファイルの呼び出し名 </summary>
	public static Dictionary<pathType, string>	apiname_local	= new Dictionary<pathType, string>()
	{
		{pathType.Prefab,					"{0}UriOfPrefab_{1}.xml"}, 
		{pathType.Scene,					"{0}UriOfScene.xml"},
		{pathType.Xml,						"{0}UriOfXml_{1}.xml"},
		{pathType.Messages,					"{0}Message_{1}.xml"},
		{pathType.AssetBundleFromLocal,		"{0}{1}.unity3d"},
		{pathType.AssetBundleFromWWW,		"{0}{1}.unity3d"},
		{pathType.AssetBundleList_Of_WWW,	"{0}AssetBundleList_{1}.xml"},
		{pathType.AssetBundleList_Of_Local,	"{0}AssetBundleList_{1}.xml"},
		{pathType.Json,						"{0}LoadJsons_{1}.txt"},
		{pathType.www,						"{0}index.php{1}"},
		
		{pathType.VSequence,				"{0}Adv_{1}.xml"},
		{pathType.VSequenceMessage,			"{0}Txt_{1}.xml"},
		{pathType.Quest,					"{0}UriOfPrefab_{1}.xml"},
		{pathType.PrefabParts,				"{0}{1}.xml"},
	};

	//--------------------------------------------------------------------------------
	// UnityGetter
	//--------------------------------------------------------------------------------
	private void Start()
	{
		// Reads review_bool from the common master definitions. Unity calls Start once, after
		// Awake and before the component's first Update, so while review_bool is false the session
		// start is sent at most once per component.
		if ( MstDefinesGetter.GetCommon().review_bool == false)
		{
			FoxPlugin.sendStartSession();
		}
	}
	
}


/// <summary>
/// アセットバンドル
/// </summary>
[System.Serializable]
public class Setting_AssetBundleFilename
{
	/// <summary>
	/// Default bundle names, serialized so each component can change them. Several fields share a
	/// bundle: sound_asset_preload equals this one, and shadow_asset equals effect_asset.
	/// </summary>
	public string preload_asset		= "UI_Preload";
	public string bg_asset			= "BG_Default";
	public string battleicon_asset	= "BattleIcon";
	public string battleicon_small_asset	= "BattleIconSmall";
	public string collider_asset		= "Collider_Default";
	public string cutin_asset		= "Cutin_Default";
	public string cutin_enemy_asset		= "Cutin_Enemy";
	public string cutin_player_asset		= "Cutin_Player";
	public string character_asset	= "Character_Default";
	public string effect_asset		= "Effect_Default";
	public string menuicon_asset		= "MenuIcon";
	public string resultboss_atlas	= "ResultBoss_Atlas";
	public string item_asset		    = "Item_Asset";
	/// <summary>ロビーコモンアトラスや共通UIプレハブ</summary>
	public string ui_lobby_cmn_asset		= "UI_LobbyCmn";
	/// <summary>
	/// The lobby bundle names have no static forwarder in LoaderSetting.
	/// </summary>
	public string ui_lobby_collection_asset	= "UI_LobbyCollection";
	public string ui_lobby_coop_asset	= "UI_LobbyCoop";
	public string ui_lobby_frend_asset	= "UI_LobbyFrend";
	public string ui_lobby_lottery_asset	= "UI_LobbyLottery";
	public string ui_lobby_map_asset	= "UI_LobbyMap";
	public string ui_lobby_menu_asset	= "UI_LobbyMenu";
	public string ui_lobby_other_asset	= "UI_LobbyOther";
	public string ui_lobby_shop_asset	= "UI_LobbyShop";
	public string sound_asset_preload= "UI_Preload";	// プレロードSE
	public string sound_asset_se		= "SE_Default";
	public string sound_asset_bgm		= "BGM_Default";
	public string sound_asset_voice	= "Voice_Default";
	/// <summary>デフォルトで再生するSE</summary>
	public string sound_asset_se_defaultclip	= "SE_itemwav";
	/// <summary>
	/// Has the same default bundle name as effect_asset. shadow_prefab next to it holds a separate
	/// name string.
	/// </summary>
	public string shadow_asset		= "Effect_Default";
	public string shadow_prefab		= "eff_cm_0900_00";
	/// <summary>クエスト関連の画面で使われているアトラスなどのアセット（ロビーのクエストを受注する等）</summary>
	public string ui_quest_asset		= "UI_Quest";
	/// <summary>ミッションバナーでバナーのアトラスなどのアセット</summary>
	public string banner_asset	= "BannerIcon";
	/// <summary>ミッションバナーでタイトルのアトラスなどのアセット</summary>
	public string banner_title_asset	= "BannerIcon_Title";
	/// <summary>クエストインゲーム時に使われるリソースのアセット(GPU負荷軽減・不使用アトラス等)</summary>
	public string quest_asset		= "Quest_Default";
	/// <summary>
	/// The story and battle BGM names, like the banner names, have no forwarding getter in
	/// LoaderSetting.
	/// </summary>
	public string sound_asset_bgm_story	= "BGM_Story";
	public string sound_asset_bgm_battle	= "BGM_Battle";
	/// <summary> 動画音声(バトル) </summary>
	public string voice_koro_battle_asset	= "Voice_Koro_Battle";
	/// <summary> 動画音声(メニューや会話) </summary>
	public string voice_koro_system_asset	= "Voice_Koro_System";
	/// <summary> 動画音声(バトル) </summary>
	public string voice_karasuma_battle_asset	= "Voice_Karasuma_Battle";
	/// <summary> 動画音声(メニューや会話) </summary>
	public string voice_karasuma_system_asset	= "Voice_Karasuma_System";
	/// <summary> 動画音声(バトル) </summary>
	public string voice_bitch_battle_asset = "Voice_Bitch_Battle";
	/// <summary> 動画音声(メニューや会話) </summary>
	public string voice_bitch_system_asset = "Voice_Bitch_System";
};


/// <summary>
/// NGUIのパラメータ
/// </summary>
[System.Serializable]
public class Setting_NguiParameter
{
	/// <summary>
	/// Serialized so each field can be tuned in the inspector. Of all the intervals, only
	/// Ngui_Interval_OnClick and Ngui_Interval_Long_OnClick default to 5.
	/// </summary>
	public bool NGUI_Default_WidgetAreStatic	= false;
	/// <summary>	ホバー（カーソル O）		</summary>
	public int Ngui_Interval_OnHover			= 0;
	/// <summary>	クリック（カーソル ●）	</summary>
	public int Ngui_Interval_OnPress			= 0;
	/// <summary>	フォーカスが当たったとき（選択中のウィジット Y）	</summary>
	public int Ngui_Interval_OnSelect			= 0;
	/// <summary>	もう一度クリック（ダブルクリック）	</summary>
	public int Ngui_Interval_OnDoubleClick		= 0;

	/// <summary>	ホバー（カーソル O）		</summary>
	public int Ngui_Interval_Long_OnHover		= 0;
	/// <summary>	クリック（カーソル ●）	</summary>
	public int Ngui_Interval_OnClick			= 5;
	/// <summary>	クリック（カーソル ●）	</summary>
	public int Ngui_Interval_Long_OnClick		= 5;
	/// <summary>	長押し		</summary>
	public int Ngui_Interval_Long_OnLongPress	= 0;
	/// <summary>	ドラッグ　（カーソル→）	</summary>
	public int Ngui_Interval_Long_OnDrag		= 0;
};


/// <summary>
/// デバウグフラグ
/// </summary>
[System.Serializable]
public class Setting_Debug_Flags
{
	/// <summary>バトルパスのローカル定義ファイルを使用する(_API_MODECUSTOM)</summary>
	public bool Debug_Api_Custom_Use = false;
	/// <summary>ダウンロード先の取得API例外発生(_EXCEP_GETRESOURCEDOWNLOADSIGNEDURL)</summary>
	public bool Debug_Excep_GetResourceDownloadSignedUrl = false;
	/// <summary>アセットバンドルのリストのAPI例外発生(_EXCEP_ASSETBUNDLELIST)</summary>
	public bool Debug_Excep_AssetBundleList = false;
	/// <summary>アセットバンドルのAPI例外無視(_ACCEPT_ASSETBUNDLE_ERROR)</summary>
	public bool Debug_Accept_AssetBundle_Error = false;
};


/// <summary>
/// アセットバンドルのロードについて
/// </summary>
[System.Serializable]
public class Setting_AssetBundleLoad
{
	/// <summary> アセットバンドルのダウンロードタイミング <see cref="LoaderSetting.AssetBundleDownloadTiming" /> </summary>
	public LoaderSetting.AssetBundleDownloadTiming ASSETBUNDLE_DOWNLOAD_TIMING;

	/// <summary> キャラファイルの切り替えを実施する </summary>
	public bool	FILE_SWITCH_AT_CHARA	= false;

	/// <summary> キャッシュファイルを保持する </summary>
	public bool		KEEP_CACHEFILE			= true;
	/// <summary>ゲームから抜けたときに設定する、自動でアセットバンドルを解放するまでの時間</summary>
	public float	ASSETBUNDLE_DELETE_TIME	= 5.0f;
	/// <summary>ゲーム抜けたあと、WasAccecceted == false で存在するアセットバンドルを削除する処理のインターバル</summary>
	public float	ASSETBUNDLE_CHECK_INTERVALTIME = 120.0f;

	/// <summary>アセットバンドルのってくるときの方法</summary>
	public LoadAssetBundle.CreateFrom	USING_ASSETBUNDLE_CREATEFROMTYPE = LoadAssetBundle.CreateFrom.File;

	/// <summary>アセットバンドルのダウンロード処理を使用する</summary>
	public bool		USING_DLFROM_WWW		= true;
	/// <summary>アセットバンドルを展開(WWW.LoadFromCacheOrDownload)することを許可する</summary>
	public bool		USING_OPENFROM_WWW		= true;

	/// <summary>ダウンロード後のファイルにハッシュ値がついているかどうかのチェックをサボりたい時用</summary>
	public bool		USE_HASH_OF_FILEPATH	= true;
	/// <summary>フォームにアタッチされるとアンロードされる処理をassignAssetとlink系は安全のためスルー（2013/09/25以降true)</summary>
	public bool		KEEPLINK_NOTUNLOAD		= true;

	/// <summary> ユーザアカウントがない状態でLoginできるか </summary>
	public bool isLoginAtReady
	{
		// With no inspector value the enum field is 0 (LoginAtReload), so this returns false. It
		// returns true only once the timing is set to LoginAtReady (1).
		get { return ( ASSETBUNDLE_DOWNLOAD_TIMING == LoaderSetting.AssetBundleDownloadTiming.LoginAtReady); }
	}	
};
	

/// <summary>
/// 画面サイズに関する設定
/// </summary>
[System.Serializable]
public class Setting_ScreenSize
{
	/// <summary> 小さい解像度でのデバックをおこなう </summary>
	public bool screen_debuging	= false;

	/// <summary> 縦横比、縦基準、横基準、固定解像度（任意） </summary>
	public UIRoot.Scaling screen_scalingStyle	= UIRoot.Scaling.Flexible;

	/// <summary> 基準解像度（高さ pixel）端末に依存しない </summary>
	public int screen_manualHeight	= 1280;
	/// <summary> 基準解像度（幅 pixel） 端末に依存しない </summary>
	public int screen_manualWidth	= 720;
};
