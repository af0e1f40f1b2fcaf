/*
 * Runs the in-battle options window, which has three volume sliders and two scroll bars.
 * InitSetting binds the five static widget references, loads the saved values into them, applies
 * them and hides the window. While the window is active, Update sends each widget value to
 * AudioManager2 and BattleSystem every frame, so changes take effect live. OpenWindow raises
 * BattleSystem's option flag, swaps this window in for the battle menu and requests a pause.
 * CloseWindow writes the values back to the quest's save data and the stored settings before
 * reopening the menu, while CloseWindowNoSave only clears the flag and hides the window.
 */
using UnityEngine;

public class BattleOptionDialogController : DialogController
{
	/// <summary>
	/// These are static so the static OpenWindow, CloseWindow and SaveOptionData can reach the
	/// widgets. They stay null until InitSetting binds them, and each reader checks for null before
	/// using them.
	/// </summary>
	private static UISlider mBGM = null;
	private static UISlider mSE = null;
	private static UISlider mVoice = null;
	private static UIScrollBar mDrawEffect = null;
	private static UIScrollBar mFixCamera = null;

	/// <summary>
	/// Set in Awake. The static setActive does nothing while it is still null.
	/// </summary>
	private static BattleOptionDialogController mInstance = null;

	public static BattleOptionDialogController getInstance()
	{
		return mInstance;
	}

	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () 
	{
		// Unity calls Update only while the component is enabled and its object is active, so
		// values are applied live only while the window is shown. Each helper skips its own widget
		// if that widget is unbound.
		UpdateBGMVolume();
		UpdateSEVolume();
		UpdateVoiceVolume();
		UpdateDrawEffect();
		UpdateFixCamera();
	}

	void OnEnable()
	{
		// Skipped until InitSetting has bound all five widgets. After that, each re-show reloads
		// them from mSavedataOther, so slider moves left unsaved by CloseWindowNoSave are reset.
		if( mBGM == null ){ return; }
		if( mSE == null ){ return; }
		if( mVoice == null ){ return; }
		if( mDrawEffect == null ){ return; }
		if( mFixCamera == null ){ return; }

		if( Quest.getInstance().mSavedataOther != null )
		{
			mBGM.value		 = Quest.getInstance().mSavedataOther.bgm_volume;
			mSE.value		 = Quest.getInstance().mSavedataOther.se_volume;
			mVoice.value	 = Quest.getInstance().mSavedataOther.voice_volume;
			mDrawEffect.value = Quest.getInstance().mSavedataOther.draw_effect;
			mFixCamera.value = Quest.getInstance().mSavedataOther.fix_camera;
		}
	}

	void OnDisable()
	{

	}

	private void InitSetting()
	{
		// Paths are relative to this object's transform. If the prefab hierarchy changes, Find
		// returns null and only an error is logged.
		var bgm_t = gameObject.transform.Find("UI_layout_option/window/bgm_base/slider_bgm");
		if( bgm_t == null ){ Debug.LogError("slider_bgm not found"); }	
		mBGM = bgm_t.GetComponent<UISlider>();

		var se_t = gameObject.transform.Find("UI_layout_option/window/se_base/slider_se");
		if( se_t == null ){ Debug.LogError("slider_se not found"); }
		mSE = se_t.GetComponent<UISlider>();

		var voice_t = gameObject.transform.Find("UI_layout_option/window/voice_base/slider_voice");
		if( voice_t == null ){ Debug.LogError("slider_voice not found"); }
		mVoice = voice_t.GetComponent<UISlider>();

		var effect_t = gameObject.transform.Find("UI_layout_option/window/effect_base/slider_effect");
		if( effect_t == null ){ Debug.LogError("slider_effect not found"); }
		mDrawEffect = effect_t.GetComponent<UIScrollBar>();

		var camera_t = gameObject.transform.Find("UI_layout_option/window/camera_base/slider_camera");
		if( camera_t == null ){ Debug.LogError("slider_camera not found"); }
		mFixCamera = camera_t.GetComponent<UIScrollBar>();

		// Copies the saved values into the widgets and applies them at once, so audio and battle
		// settings match the save before the window is first shown.
		if( Quest.getInstance().mSavedataOther != null )
		{
			mBGM.value		 = Quest.getInstance().mSavedataOther.bgm_volume;
			mSE.value		 = Quest.getInstance().mSavedataOther.se_volume;
			mVoice.value	 = Quest.getInstance().mSavedataOther.voice_volume;
			mDrawEffect.value = Quest.getInstance().mSavedataOther.draw_effect;
			mFixCamera.value = Quest.getInstance().mSavedataOther.fix_camera;

			UpdateBGMVolume();
			UpdateSEVolume();
			UpdateVoiceVolume();
			UpdateDrawEffect();
			UpdateFixCamera();
		}

		// The window starts hidden and is shown later through setActive or OpenWindow.
		mInstance.gameObject.SetActive(false);
	}
	
	public static void setActive(bool isActive)
	{
		// Does nothing before Awake has run on the dialog.
		if(mInstance == null){ return; }

		mInstance.gameObject.SetActive(isActive);
	}

	public static void OpenWindow()
	{
		BattleSystem.Instance.IsBattleOptionActive = true;

		setActive(true);

		BattleMenuDialogController.CloseWindow();

		BattleSystem.Instance.ReqPause(true);
	}
	
	public static void CloseWindow()
	{
		// Order: play the accept sound, save the widget values, clear the flag, hide, then hand
		// control back to the battle menu.
		AudioManager2.Instance.ReqSE("se_Accept",null);
		
		SaveOptionData();

		BattleSystem.Instance.IsBattleOptionActive = false;
		
		setActive(false);
		
		BattleMenuDialogController.OpenWindow();
	}
	
	/// <summary>
	/// Unlike CloseWindow, it plays no sound and does not reopen the battle menu.
	/// </summary>
	public static void CloseWindowNoSave()
	{		
		// This clears IsBattleOptionActive without saving the slider values.
		BattleSystem.Instance.IsBattleOptionActive = false;
		
		setActive(false);
	}

	private void UpdateBGMVolume()
	{
		if(mBGM == null){ return; }

		AudioManager2.Instance.SetCustomVolume(AudioManager2.eOptionKind.BGM,mBGM.value);
	}
	
	private void UpdateSEVolume()
	{
		if(mSE == null){ return; }

		AudioManager2.Instance.SetCustomVolume(AudioManager2.eOptionKind.SE,mSE.value);	
	}

	private void UpdateVoiceVolume()
	{
		if(mVoice == null){ return; }

		AudioManager2.Instance.SetCustomVolume(AudioManager2.eOptionKind.Voice,mVoice.value);	
	}

	private void UpdateDrawEffect()
	{
		if(mDrawEffect == null){ return; }

		BattleSystem.Instance.setOptionDrawEffect(mDrawEffect.value);
	}

	private void UpdateFixCamera()
	{
		if(mFixCamera == null){ return; }

		BattleSystem.Instance.setOptionFixCamera(mFixCamera.value);
	}

	/// <summary>
	/// Writes the widget values to two places. One is the in-memory mSavedataOther that OnEnable
	/// and InitSetting read from; the other is the Savedata_OtherSettings record held by the save
	/// store.
	/// </summary>
	private static void SaveOptionData()
	{
		if( mBGM == null )		{ return; }
		if( mSE == null )		{ return; }
		if( mVoice == null )	{ return; }
		if( mDrawEffect == null){ return; }
		if( mFixCamera == null ){ return; }

		if( Quest.getInstance().mSavedataOther != null )
		{
			Quest.getInstance().mSavedataOther.bgm_volume	 = mBGM.value;
			Quest.getInstance().mSavedataOther.se_volume	 = mSE.value;
			Quest.getInstance().mSavedataOther.voice_volume	 = mVoice.value;
			Quest.getInstance().mSavedataOther.draw_effect	 = mDrawEffect.value;
			Quest.getInstance().mSavedataOther.fix_camera	 = mFixCamera.value;
		}	


		//バトル中にOptionWindowを開いて変更を行ったら、保存できる
		var store = BackGroundFrame.getSaveInstance();
		var option = store.Read<Savedata_OtherSettings>();
		if (option != null)
		{
			option.bgm_volume = mBGM.value;
			option.se_volume = mSE.value;
			option.voice_volume = mVoice.value;
			option.draw_effect = mDrawEffect.value;
			// The boolean flags come from the scroll bar position, and any value above zero turns
			// the flag off. For example, draw_effect 0.0 gives on_effect true and 1.0 gives false;
			// fix_camera sets on_camera by the same rule.
			if(option.draw_effect > 0)
			{
				option.on_effect = false;
			}
			else
			{
				option.on_effect = true;
			}
			option.fix_camera = mFixCamera.value;
			if(option.fix_camera > 0)
			{
				option.on_camera = false;
			}
			else
			{
				option.on_camera = true;
			}
		}
		// Writes the record back to the store.
		store.Store(option);

	}
}
