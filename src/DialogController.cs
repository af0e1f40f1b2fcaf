/*
 * Drives a single modal dialog held in the static instance. Child objects register through the
 * Init, Init_Animator and Attach_DialogInstance messages. The content overloads of setActive fill
 * the title, text and buttons and store per-button callbacks, and setActive(bool) opens or closes
 * the dialog by setting Animator bools, restarting the shared Play coroutine on the
 * BackGroundFrame host and adjusting the black screen fader. ActionOfYes, ActionOfNo and
 * ActionOfSubmit run the callback stored for that button. In the static tween arrays, index 0
 * holds the opening values and index 1 the closing values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog.
/// </summary>
public class DialogController : MonoBehaviour
{
	/// <summary>
	/// The hashed object is replaced on every content setActive call, so comparing two readings
	/// shows whether the dialog was refilled in between; returns 0 when there is no instance.
	/// </summary>
	public static int getInstanceHashCode
	{
		get{
			return instance != null?instance.instanceHash_object.GetHashCode():0;
		}
	}
	private object instanceHash_object = new object();

	public class Customize
	{
		public string text;
		public Action action;
	}
	public class DialogSetting
	{
		public GameObject target;
		public GameObject alpha_target;
		public float tween_movetime;
		public Vector3 tween_scale;
		public float tween_alpha;

		public Vector3 pos;
		public iTween.EaseType tween_type;
	}

	public enum selector
	{
		yes,
		no,
		submit,
	}
	/// <summary>
	/// Only one open or close coroutine runs at a time; setActive stops the previous one before it
	/// starts the next.
	/// </summary>
	private static IEnumerator currentPlay;


	/// <summary>
	/// The instance.
	/// </summary>
	private static DialogController __instance;
	public static DialogController instance
	{
		get{ return __instance ; }
		set{ __instance = value;}
	}
	[SerializeField]
	private Animator _animator;
	public static Animator animator
	{
		get{
			if( instance == null)
				return null;
			// Falls back to the first Animator among the children when none was serialized, and
			// caches it.
			if( instance._animator == null)
				instance._animator = instance.GetComponentInChildren<Animator>();
			return instance._animator;
		}
	}
	public static readonly string AnimatorLayer = "Base Layer";
	public static readonly string AnimatorState = "Window@loop";

	private bool isActive;
	
	/// <summary>
	/// True only when layer 0 is in the "Base Layer.Window@loop" state; this throws if animator is
	/// null.
	/// </summary>
	private static bool isActiveMecanim{
		get{
			return animator.GetCurrentAnimatorStateInfo(0).nameHash == 
				Animator.StringToHash(string.Format("{0}.{1}",AnimatorLayer,AnimatorState));
		}
	}
	public static bool IsActiveDialog
	{
		get{
			return instance != null ? instance.gameObject.activeSelf : false;
		}
	}
	[ContextMenu("debug. IsActiveDialog")]
	void _IsActiveDialog()
	{
		Debug.Log(IsActiveDialog);
	}

	/// <summary>
	/// Gets the message text.
	/// </summary>
	/// <value>The message text.</value>
	UILabel _label;
	public UILabel label
	{
		get{


			// Found once by name in the scene and cached; Reset clears only _label, so head_label
			// keeps its cached reference.
			if( _label == null && instance != null)
			{
				GameObject go = GameObject.Find(Areaname.dialog_message_text.ToString());

				if( go != null ){

					_label = go.gameObject.GetComponentInChildren<UILabel>();
				}
			}
			return _label;
		}
	}
	UILabel _head_label;
	public UILabel head_label
	{
		get{
			if( _head_label == null  && instance != null)
			{
				GameObject go = GameObject.Find(Areaname.dialog_message_title.ToString());

				if( go != null ){
					
					_head_label = go.gameObject.GetComponentInChildren<UILabel>();
				}
			}
			return _head_label;
		}
	}

	protected GameObject dialoginstance;

	/// <summary>
	/// Filled by Init from button object names; setActive indexes it by every selector, so all
	/// three buttons must register first.
	/// </summary>
	private Dictionary<selector ,GameObject> buttons = new Dictionary<selector, GameObject>();
	public Dictionary<selector ,Action> callbacks = new Dictionary<selector, Action>();

	/// <summary>
	/// Dialog基本アニメーションセッティング
	/// </summary>
	public static float[] 		 tween_movetime = new float[]{0.0f,0.2f};
	/// <summary>
	/// Opening uses alpha 1, full scale and 0 seconds, while closing uses alpha 0, half scale and
	/// 0.2 seconds, read through GetSetting.
	/// </summary>
	public static float[] 		 tween_alpha = new float[]{1.0f,0.0f};
	public static Vector3[]    tween_scale = new Vector3[]{Vector3.one,Vector3.one * 0.5f};
	
	public static Vector3[]		 pos = new Vector3[]{Vector3.zero ,Vector3.zero};
	public static iTween.EaseType[] tween_type = new iTween.EaseType[]
	{iTween.EaseType.easeInOutCubic   ,iTween.EaseType.easeInOutCubic};

	
	/// <summary>
	/// Throws if instance is already null; afterwards the guarded static entry points return early
	/// until Init_Animator sets instance again.
	/// </summary>
	public static void Reset()
	{
		instance._label = null;
		instance = null;
	}
	
	
	/// <summary>
	/// Raises the black fader to the telop offscreen alpha only when it is fully clear, so any
	/// other fade already in place is left alone.
	/// </summary>
	private static Action setEnable = ()=>{

		if (BackGroundFrame.getScreenFader (BackGroundFrame.ScreenFilter.ScreenBlack).isAlphaMatching (0)) {
			
			BackGroundFrame.ScreenAlpha (Define._telop_alpha_offscreen);
		}
	};
	/// <summary>
	/// Clears the fader only if it still holds the alpha that setEnable applied.
	/// </summary>
	private static Action setDisable = ()=>{
		
		if (BackGroundFrame.getScreenFader (BackGroundFrame.ScreenFilter.ScreenBlack).isAlphaMatching (Define._telop_alpha_offscreen)) {
			
			BackGroundFrame.ScreenAlpha(0.0f);
		}
	};
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Runs on the BackGroundFrame host because StartWait deactivates this object, which would
		// stop a coroutine owned by it.
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(StartWait());
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// Startwait this instance.
	/// </summary>
	/// <returns>The startwait.</returns>
	IEnumerator StartWait()
	{
		for(;;)
		{
			// Yields one frame at a time until the background frame reports that its progress is
			// finished.
			if(!LocationEntityBase<BackGroundFrame>.getInstance().isProgressFinish)
				yield return true;
			else
				break;
		}
		
		Debug.Log("================================================= WaitForSeconds 1");


		hidden();
		// GetComponentInChildren also checks this object, so the Transform found is this object's
		// own and the dialog root itself is deactivated.
		Transform tr =  transform.GetComponentInChildren<Transform>();
		if (tr != null)
		{
			tr.gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.1f);
		
		Debug.Log("================================================= WaitForSeconds 2");
		
		// The root is now inactive, so no animation starts here; this only clears callbacks and,
		// through setDisable, resets the fader.
		DialogController.setActive(false,false);
		
		if(gameObject != null){
			NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("Screen"));
		}
	}
	/// <summary>
	/// Init the specified args.
	/// </summary>
	/// <param name="args">Arguments.</param>
	void Init( VALVORIASendMessageTelegram args )
	{
		// The button object's name must match a selector name (yes, no or submit) or Enum.Parse
		// throws; registering the same name twice throws from Dictionary.Add.
		selector _selector = (selector)Enum.Parse( typeof(selector) 
		                                          ,args.gameObject.name );
		
		buttons.Add(_selector ,args.gameObject);
	}
	/// <summary>
	/// Inits the animator.
	/// </summary>
	/// <param name="args">Arguments.</param>
	void Init_Animator( VALVORIASendMessageTelegram args )
	{
		// Every static entry point does nothing until this message sets the instance.
		instance = this;
	}
	
	void Attach_DialogInstance( VALVORIASendMessageTelegram args )
	{
		dialoginstance = args.gameObject;
	}
	
	public static void ActionOfSubmit()
	{
		_Execute_Dialog_Action_Of_Selector( selector.submit );
	}
	
	public static void ActionOfNo()
	{
		_Execute_Dialog_Action_Of_Selector( selector.no );
	}

	public static void ActionOfYes()
	{
		_Execute_Dialog_Action_Of_Selector( selector.yes );
	}
	
	private static void _Execute_Dialog_Action_Of_Selector(selector type)
	{
		if(instance == null)return;

		if(!instance.callbacks.ContainsKey (type))return;

		Action call = instance.callbacks[type];

		if(call != null)
			call();
	}

	public static void setActive( string message, Action yes, Action no )
	{
		// Uses the default title and fixed Japanese labels for yes and no.
		setActive( new string[]{ Define._dialog_head_text ,message ,"はい" ,"いいえ" }, yes ,no );
	}

	public static void setActive( string[] message, Action yes, Action no )
	{

		// message must hold at least four entries: title, body, yes label and no label.
		Dictionary<selector ,Customize> setting = new Dictionary<selector, Customize> ()
		{
			{selector.yes ,new Customize(){action = yes ,text = message[2]}},
			{selector.no ,new Customize(){action = no ,text = message[3]}}
		};
		setActive(new string[]{ message[0] ,message[1]},setting);
	}
	public static void setActive( string[] message, Action submit )
	{
		
		// message must hold at least three entries: title, body and submit label.
		Dictionary<selector ,Customize> setting = new Dictionary<selector, Customize> ()
		{
			{selector.submit ,new Customize(){action = submit ,text = message[2]}},
		};
		setActive(new string[]{ message[0] ,message[1]},setting);
	}

	public static void setActive( string header ,string message ,Dictionary<selector ,Customize> setting )
	{
		setActive (new string[]{ header ,message} ,setting);
	}

	public static void setActive( string message ,Dictionary<selector ,Customize> setting )
	{

		setActive (new string[]{ Define._dialog_head_text ,message} ,setting);

	}
	
	public static void setActive( string message )
	{
		
		setActive (new string[]{ Define._dialog_head_text ,message} ,new Dictionary<selector, Customize>());
		
	}
	
	public static void setActive( string[] messages )
	{
			setActive (messages ,new Dictionary<selector, Customize>());
			
	}

	public static void setActive( string[] messages ,Dictionary<selector ,Customize> setting )
	{
		if( instance == null ) return;

		//global
		instance.instanceHash_object = new object();

		// Callbacks are cleared only on close, so the entries written below are added to any that
		// are still stored.
		setActive(true);

        instance.head_label.text = string.Format (Define._dialog_head_message_format, messages[0].Trim ());
        instance.label.text = string.Format (Define._dialog_message_format, messages[1].Trim ());

		// A selector missing from setting hides its button. Otherwise the button is shown, its
		// image button is enabled and its callback stored only when an action is given, and it is
		// hidden again if its text is null. For example, a submit-only setting shows just the
		// submit button.
		foreach( string v in Enum.GetNames( typeof(selector) ))
		{
			selector _type = (selector)Enum.Parse( typeof(selector) ,v);

			// Throws KeyNotFoundException if the button for a selector never registered through
			// Init.
			if( instance.buttons[_type] != null ){

				if( !setting.ContainsKey(_type)){
					instance.buttons[_type].SetActive(false);
				}else{
					instance.buttons[_type].SetActive(true);
					
					if( setting[_type].action != null){
						UIImageButton component = instance.buttons[_type].GetComponentInChildren< UIImageButton >();
						
						if( component != null )
							component.enabled = true;
						
						instance.callbacks[_type] = setting[_type].action;
						
					}else{
						
						UIImageButton component = instance.buttons[_type].GetComponentInChildren< UIImageButton >();
						
						if( component != null )
							component.enabled = false;
					}

					if( setting[_type].text != null){

						UILabel component = instance.buttons[_type].GetComponentInChildren<UILabel >();
						
						if( component != null )
						{
							component.text = setting[_type].text.Trim();
						}
					}else{
						instance.buttons[_type].SetActive(false);
					}
				}
			}
		}
	}
	
	public static void setActive( bool bl ,Action callback )
	{
		setActive(bl,false);
		
		LocationEntityBase<BackGroundFrame>.getInstance ()
			.StartCoroutine (waitDialog(bl ,callback));
	}
	
	static IEnumerator waitDialog( bool bl ,Action callback )
	{
		// Waits the open or close tween time (0 s to open, 0.2 s to close by default) before
		// calling callback, which must not be null.
		yield return new WaitForSeconds((bl ? 
		                                 instance.Enable()
		                                 :instance.Disable()).time);
		callback();
		yield break;
	}
	
	public static void setActive( bool bl, bool screenChangeCansel = false)
	{
		
		if(DialogController.instance == null)return;
		
		// Closing drops every stored callback, so button presses after that do nothing.
		if(!bl )Clear();
		
		// Closing a dialog that is already inactive starts no animation, but the fader step below
		// still runs unless screenChangeCansel is set.
		if( bl || instance.gameObject.activeSelf )
		{
			instance.gameObject.SetActive(true);
			
			if( bl ) {
				
				changeBool(animStates.IN);
				
			}else{
				
				changeBool(animStates.OUT);
			}
			
			if(currentPlay != null)
				LocationEntityBase<BackGroundFrame>.getInstance().StopCoroutine(currentPlay);
			
			// When opening, Play keeps the target visible with the screen mask; when closing, it
			// hides the target after the wait.
			currentPlay = instance.Play(bl? instance.Enable() : instance.Disable() ,bl);
			
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(currentPlay);
		}
		
		if( screenChangeCansel )
			return;

		if( bl )
			setEnable();
		else
			setDisable();

	}
	
	public static void changeBool(animStates type)
	{	
		// Exactly one bool ends up true, the one named by type; all other animStates bools are set
		// false.
		foreach( String _type in Enum.GetNames(typeof(animStates)))
		{
			animator.SetBool( _type ,type.ToString() == _type);
		}
		
	}

	public void hidden(){
		changeBool(animStates.STOP);
	}
	
	
	
	protected static void Clear()
	{
		instance. callbacks.Clear();
	}
	

	
	public enum animStates
	{
		IN,
		OUT,
		STOP,
		VIEW
	}
	
	/// <summary>
	/// Areaname.
	/// </summary>
	public enum Areaname{
		dialog_message_title,
		dialog_message_text
	}
	public enum ActiveStatus{
		Enable,
		Disable
	}
	
	/// <summary>
	/// Shows the target with the given setting and hides it again after the wait unless masking.
	/// </summary>
	/// <param name="setting">Tween setting.</param>
	/// <param name="tomasking">If set to <c>true</c> the target stays visible with the screen mask.</param>
	protected virtual IEnumerator Play( NGUIUtil_TweenController.Setting setting ,bool tomasking = false)
	{
		setting.target.SetActive(true);
		

		ScreenMaskController. setActive (tomasking);
		
		// Waits 1.5 times the tween time before hiding; for example, 0.3 s for the 0.2 s close.
		yield return new WaitForSeconds(setting.time * 1.5f);
		
		if( !tomasking )
			setting.target.SetActive(false);
		
		yield break;
	}
	
	protected virtual NGUIUtil_TweenController.Setting Enable(){
		return Get(GetSetting(0));
	}
	
	
	protected virtual NGUIUtil_TweenController.Setting Disable(){
		return Get(GetSetting(1));
	}

	/// <summary>
	/// Closing settings with zero time for an instant change; Unconcealed does the same with the
	/// opening settings.
	/// </summary>
	protected virtual NGUIUtil_TweenController.Setting Hidden(){
		NGUIUtil_TweenController.Setting setting = Disable();
		setting.time = 0f;
		return setting;
	}

	protected virtual NGUIUtil_TweenController.Setting Unconcealed(){
		NGUIUtil_TweenController.Setting setting = Enable();
		setting.time = 0f;
		return setting;
	}

	
	
	/// <summary>
	/// Index 0 reads the opening values and index 1 the closing values from the static arrays; both
	/// the target and the alpha target are the attached dialog instance.
	/// </summary>
	protected virtual DialogSetting GetSetting(int index)
	{
		return new DialogSetting
		{
			target 		= dialoginstance,
			alpha_target = dialoginstance,
			tween_movetime 	= tween_movetime[index],
			tween_scale		= tween_scale[index],
			tween_alpha		= tween_alpha[index],
			pos	= pos[index],
			tween_type		    = tween_type[index]
		};
	}

	
	public static NGUIUtil_TweenController.Setting Get(DialogSetting setting){
		
		NGUIUtil_TweenController.Setting info = new NGUIUtil_TweenController.Setting();
		
		info.target       = setting.target;
		info.alpha_target = setting.alpha_target;
		info.time         = setting.tween_movetime;
		info.pos          = setting.pos;
		info.scale        = setting.tween_scale;
		info.alpha        = setting.tween_alpha;
		// The single ease type is repeated for all three entries of the ease array.
		info.easetypes    = new iTween.EaseType[]{ setting.tween_type,setting.tween_type,setting.tween_type};
		
		
		return info;
	}
}
