/*
 * Edits the lobby options settings. One copy of this component sits on each control, and the
 * GameObject name picks which setting it shows and changes. All copies share the static settings,
 * settings_old and savesetting. The first Awake loads them, and every later instance reads the
 * same object. Slider, toggle and button handlers change settings, apply volume or effect changes
 * at once, and most of them store the whole record straight away. Savedata_OtherSettings holds the
 * stored fields and their defaults.
 */
using System;
using UnityEngine;
using BestHTTP;
using System.Threading;




internal class APEvent_Lobby_OtherSettings : APEvent_Lobby_ChildBase
{
	#region define

	/// <summary>
	/// Shared by every instance. Handlers write here, and SaveSetting_Save stores it.
	/// </summary>
	public static Savedata_OtherSettings settings;
	/// <summary>
	/// Snapshot taken by SaveSetting_Load right after reading. DataClear does not refresh it.
	/// </summary>
	public static Savedata_OtherSettings settings_old;
	/// <summary>
	/// Stays null until the first Awake. DataClear and SaveSetting_Save need it set, because they
	/// dereference it.
	/// </summary>
	public static SaveGame savesetting;

	#endregion
	
	#region private function
	
	/// <summary>
	/// Plays the cancel sound and names LLState_Lobby_Other as the state to go back to.
	/// </summary>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Other);
	}
	
	#endregion
	
	#region event function

	private void Awake()
	{
		// Being static, the load happens once per process, not once per screen opening.
		if( savesetting==null ){
			savesetting = BackGroundFrame.getSaveInstance();
			SaveSetting_Load();
		}
		// Runs after the load, so settings is never null when the controls read it.
		SetObjectValues();
		// スクロール用のワークアラウンド
		if( name.Equals("scroll_view") ){
			// On the object named scroll_view, a Timer added here passes the object to
			// LPDNGUI.UIPanelStatic with false after 0.5 seconds.
			this.gameObject.AddComponent<Timer>().WaitForCallback( 0.5f, () => {
				LPDNGUI.UIPanelStatic( this.gameObject, false );
			});
		}
	}

	public static void DataClear()
	{
		// Replaces settings with constructor defaults and stores them at once.
		settings = new Savedata_OtherSettings();
		savesetting.Store(settings);
	}

	/// <summary>
	/// BGMボリュームスライドイベント
	/// </summary>
	private void Event_Slider_Change_BGM()
	{
		// Bound by name in SetObjectValues, so this object is the slider and the toggle is its
		// sibling btn_bgm. For example, dragging to 0 turns the toggle off, and dragging an off
		// slider to 0.3 turns it on, through ChangeToggle. Each change stores the record.
		UISlider slider = this.gameObject.GetComponent<UISlider>();
		settings.bgm_volume = slider.value;
		UIToggle toggle = this.gameObject.transform.parent.Find( "btn_bgm" ).GetComponent<UIToggle>();
		ChangeToggle( slider, toggle );
		SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.BGM, settings.bgm_volume );
		SaveSetting_Save();
	}
	
	/// <summary>
	/// SEボリュームスライドイベント
	/// </summary>
	private void Event_Slider_Change_SE()
	{
		UISlider slider = this.gameObject.GetComponent<UISlider>();
		settings.se_volume = slider.value;
		UIToggle toggle = this.gameObject.transform.parent.Find( "btn_se" ).GetComponent<UIToggle>();
		ChangeToggle( slider, toggle );
		SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.SE, settings.se_volume );
		SaveSetting_Save();
	}

	/// <summary>
	/// VOICEボリュームスライドイベント
	/// </summary>
	private void Event_Slider_Change_VOICE()
	{
		UISlider slider = this.gameObject.GetComponent<UISlider>();
		settings.voice_volume = slider.value;
		UIToggle toggle = this.gameObject.transform.parent.Find( "btn_voice" ).GetComponent<UIToggle>();
		ChangeToggle( slider, toggle );
		SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.Voice, settings.voice_volume );
		SaveSetting_Save();
	}

	/// <summary>
	/// サウンド切り替えボタン処理（ON<=>OFF）
	/// </summary>
	private void Event_Sound_Switch()
	{
		// A toggle press sets the volume to exactly 1.0 or 0.0, dropping any earlier level, and
		// moves the matching sibling slider to that value. Any name other than the three buttons
		// returns without a change.
		UIToggle toggle = ObjectCharacterTemp.GetTemp<UIToggle>( this.gameObject );
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
		switch( name )
		{
			case "btn_bgm":
				UISlider sliderBGM  = this.gameObject.transform.parent.Find( "Slider_bgm"  ).GetComponent<UISlider>();
				if( toggle.value )settings.bgm_volume = 1.0f; else settings.bgm_volume = 0.0f;
				sliderBGM .value = settings.bgm_volume;
				SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.BGM, settings.bgm_volume );
				break;

			case "btn_se":
				UISlider sliderSE = this.gameObject.transform.parent.Find( "Slider_se" ).GetComponent<UISlider>();
				if( toggle.value )settings.se_volume = 1.0f; else settings.se_volume = 0.0f;
				sliderSE.value = settings.se_volume;
				SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.SE, settings.se_volume );
				break;

			case "btn_voice":
				UISlider  sliderVOICE = this.gameObject.transform.parent.Find( "Slider_voice" ).GetComponent<UISlider>();
				if( toggle.value )settings.voice_volume= 1.0f; else settings.voice_volume= 0.0f;
				sliderVOICE.value = settings.voice_volume;
				SystemBase<AudioManager2>.Instance.SetCustomVolume( AudioManager2.eOptionKind.Voice, settings.voice_volume );
				break;

			default: return;
		}
	}

	/// <summary>
	/// エフェクト設定（ON）
	/// </summary>
	private void Event_Effect_On()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		ParticleController.EffectOn();
		settings.on_effect = true;
		// on_effect and draw_effect are kept as a pair: on gives 0.0 and off gives 1.0.
		settings.draw_effect = 0.0f; // 端末代わってもLowでない限りはEffectをONでいくので初期化

		SaveSetting_Save();
	}

	/// <summary>
	/// エフェクト設定（OFF）
	/// </summary>
	private void Event_Effect_Off()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		ParticleController.EffectOff();
		settings.on_effect = false;
		// 配置/Effectはこの変数を見ている
		settings.draw_effect = 1.0f;

		SaveSetting_Save();
	}

	/// <summary>
	/// プッシュ通知設定（LP-ON）
	/// </summary>
	private void Event_Push_On_LP()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_lp = true;

		SaveSetting_Save();
	}

	/// <summary>
	/// プッシュ通知設定（LP-OFF）
	/// </summary>
	private void Event_Push_Off_LP()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_lp = false;

		SaveSetting_Save();
	}
	
	/// <summary>
	/// プッシュ通知設定（EVENT-ON）
	/// </summary>
	private void Event_Push_On_EVENT()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_event = true;

		SaveSetting_Save();
	}
	
	/// <summary>
	/// プッシュ通知設定（EVENT-OFF）
	/// </summary>
	private void Event_Push_Off_EVENT()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_event = false;

		SaveSetting_Save();
	}

	/// <summary>
	/// プッシュ通知設定（ON）
	/// </summary>
	private void Event_Push_On_INFO()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_info = true;

		SaveSetting_Save();
	}
	
	/// <summary>
	/// プッシュ通知設定（OFF）
	/// </summary>
	private void Event_Push_Off_INFO()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push_info = false;

		SaveSetting_Save();
	}
	
	/// <summary>
	/// プッシュ通知設定（全体ON）
	/// </summary>
	private void Event_Push_On()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push = true;

		SaveSetting_Save();
		// Runs after the store and copies the choice to the PushNotification tag as ON or OFF.
		GrowthPush.SetTag("PushNotification", "ON");
	}

	/// <summary>
	/// プッシュ通知設定（全体OFF）
	/// </summary>
	private void Event_Push_Off()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.on_push = false;

		SaveSetting_Save();
		GrowthPush.SetTag("PushNotification", "OFF");
	}

	/// <summary>
	/// カメラ非追尾化設定（ON）
	/// </summary>
	private void Event_Camera_On()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// fix_camera is the reverse of on_camera: on gives 0.0 and off gives 1.0.
		settings.fix_camera = 0.0f;
		settings.on_camera = true;

		SaveSetting_Save();
	}

	/// <summary>
	/// カメラ非追尾化設定（OFF）
	/// </summary>
	private void Event_Camera_Off()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.fix_camera = 1.0f;
		settings.on_camera = false;

		SaveSetting_Save();
	}

	/// <summary>
	/// サウンドDL設定（ON）
	/// </summary>
	private void Event_Sound_DL_On()
	{
		// forceNoRequest is cleared before the lobby BGM and the dummy SE are requested. The OFF
		// handler sets it before its own requests and then calls StopBGM with 10.0f.
		SystemBase<AudioManager2>.Instance.forceNoRequest = false;
		settings.sound_dl = true;
		SaveSetting_Save();

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SystemBase<AudioManager2>.Instance.ReqBGM("bgm_lobby_01");
		SystemBase<AudioManager2>.Instance.ReqSE("se_dummy");
	}

	/// <summary>
	/// サウンドDL設定（OFF）
	/// </summary>
	private void Event_Sound_DL_Off()
	{
		SystemBase<AudioManager2>.Instance.forceNoRequest = true;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		settings.sound_dl = false;
		SaveSetting_Save();

		SystemBase<AudioManager2>.Instance.StopBGM(10.0f);
	}

	#endregion

	#region public function

	/// <summary>
	/// Stores the whole settings object each time it runs, so every slider move writes a full
	/// record.
	/// </summary>
	public static void SaveSetting_Save()
	{
		savesetting.Store(settings);

	}

	public static void SaveSetting_Load()
	{
		// Read giving null means nothing is stored yet. Defaults are created and stored at once,
		// so the next read finds a record. settings_old is then cloned from whichever object is in
		// use.
		settings = savesetting.Read<Savedata_OtherSettings>();
		if( settings == null ){
			settings = new Savedata_OtherSettings();
			SaveSetting_Save();
		}
		settings_old = settings.Clone();
	}

	/// <summary>
	/// オプション設定変数を取得し、sliderとボタンに反映させる
	/// </summary>
	private void SetObjectValues()
	{
		// Objects with neither component return here. Each case expects its own component, so a
		// name put on the wrong kind of control dereferences null.
		UIToggle toggle = this.gameObject.GetComponent<UIToggle>();
		UISlider slider = this.gameObject.GetComponent<UISlider>();
		if( slider == null && toggle == null ){
			return;
		}

		switch( name )
		{
			case "btn_bgm":
				// The on_bgm value is overwritten straight away, so the toggle depends only on
				// whether the volume is zero. For example, on_bgm false with bgm_volume 0.5 gives
				// a toggle that is on. The same holds for SE and voice.
				toggle.value = settings.on_bgm;
				if( settings.bgm_volume==0 ) toggle.value = false;
				else toggle.value = true;
				break;
			case "btn_se":
				toggle.value = settings.on_se;
				if( settings.se_volume==0 ) toggle.value = false;
				else toggle.value = true;
				break;
			case "btn_voice":
				toggle.value = settings.on_voice;
				if( settings.voice_volume==0 ) toggle.value = false;
				else toggle.value = true;
				break;


		case "Slider_bgm":
			// The slider shows the stored volume only when its on_ flag is true, and 0 otherwise.
			slider.value = ( settings.on_bgm ? settings.bgm_volume : 0.0f ); // 初期値設定
			// The value is set before the handler is added, so the first setting does not call it.
			// The handler is bound by its name string, so renaming the method breaks the link
			// without a compile error.
			slider.onChange.Add( new EventDelegate( this, "Event_Slider_Change_BGM" ) ); // 変更時の関数割当
			break;
		
		case "Slider_se":
			slider.value = ( settings.on_se ? settings.se_volume : 0.0f ); // 初期値設定
			slider.onChange.Add( new EventDelegate( this, "Event_Slider_Change_SE" ) ); // 変更時の関数割当
			break;
		
		case "Slider_voice":
			slider.value = ( settings.on_voice ? settings.voice_volume : 0.0f );  // 初期値設定
			slider.onChange.Add( new EventDelegate( this, "Event_Slider_Change_VOICE" ) ); // 変更時の関数割当
			break;
		
		// Each on/off button pair shows opposite values of the same flag.
		case "btn_effect_on":
			toggle.value = settings.on_effect;
			break;
		
		case "btn_effect_off":
			toggle.value = !settings.on_effect;
			break;

		case "btn_lp_on":
			toggle.value = settings.on_push_lp;
			break;
		
		case "btn_lp_off":
			toggle.value = !settings.on_push_lp;
			break;
		
		case "btn_event_on":
			toggle.value = settings.on_push_event;
			break;
	
		case "btn_event_off":
			toggle.value = !settings.on_push_event;
			break;

		case "btn_info_on":
			toggle.value = settings.on_push_info;
			break;
		
		case "btn_info_off":
			toggle.value = !settings.on_push_info;
			break;
		
		case "btn_camera_on":
			toggle.value = settings.on_camera;
			break;
		
		case "btn_camera_off":
			toggle.value = !settings.on_camera;
			break;

		case "btn_push_on":
			toggle.value = settings.on_push;
			break;
		
		case "btn_push_off":
			toggle.value = !settings.on_push;
			break;

		case "btn_dl_on":
			toggle.value = settings.sound_dl;
			break;

		case "btn_dl_off":
			toggle.value = !settings.sound_dl;
			break;
	}
}

	/// <summary>
	/// slider値が０であればOFFにするなどのトグル処理
	/// </summary>
	/// <param name="slider">Slider.</param>
	/// <param name="toggle">Toggle.</param>
	private void ChangeToggle( UISlider slider, UIToggle toggle )
	{
		// Keeps the toggle in line with the slider. On with a value at or below 0 turns it off,
		// off with a value above 0 turns it on, and any other case leaves it as it is.
		if( toggle.value && slider.value <= 0 ){
			toggle.value = false;
			return;
		}
		
		if( !toggle.value && slider.value > 0 ){
			toggle.value = true;
			return;
		}
	}


	#endregion
}


#region savedata class

/// <summary>
/// Fields the constructor does not set (draw_effect, fix_camera, is_matching, matching_id) start at
/// 0 or false.
/// </summary>
public class Savedata_OtherSettings: ISavedata
{
	public Savedata_OtherSettings() : base()
	{
		on_se = true;
		on_voice = true;
		on_bgm = true;
		on_effect = true;
		on_push_event = true;
		on_push_info = true;
		on_push_lp = true;
		bgm_volume = 1.0f;
		voice_volume = 1.0f;
		se_volume = 1.0f;
		on_camera = false;
		on_push = true;
		sort_type = 0;
		sound_dl = true;
	}

	public bool on_push_info { get; set; }

	public bool on_push_event { get; set; }

	public bool on_push_lp { get; set; }
	
	public bool on_effect { get; set; }
	
	public bool on_bgm { get; set; }
	
	public bool on_se { get; set; }
	
	public bool on_voice { get; set; }
	
	public float bgm_volume { get; set; }

	public float se_volume { get; set; }

	public float voice_volume { get; set; }
	
	public bool on_push { get; set; }
	
	public bool on_camera { get; set; }
	
	public float draw_effect { get; set; }
	
	public float fix_camera { get; set; }
	
	public bool is_matching { get; set; }
	
	public uint matching_id { get; set; }

	public bool sound_dl { get; set; }

	public int sort_type { get; set; }

	/// <summary>
	/// MemberwiseClone is shallow, but every property here is a value type, so the copy is
	/// independent.
	/// </summary>
	public Savedata_OtherSettings Clone(){
		return (Savedata_OtherSettings)MemberwiseClone();
	}
}

#endregion
