/*
 * Base for scripted sequence steps built from a UriElement. The element's seq text is parsed into
 * the act enum, and factoryOfSequence picks the handler class for that kind. Constructing any
 * handler records its start time and immediately starts its View coroutine on the owning
 * MonoBehaviour, so View begins before the subclass constructor body runs. Static helpers find and
 * register character and UI GameObjects in the characters dictionary of the VSequence instance,
 * under keys built from a category and an element name. Other helpers start initialize, close,
 * exit and fade steps simply by constructing handlers.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// イベントリソースから入力された任意の動作仕様記述文を処理します。
/// ロード完了三段解除制限モード、表示有無などのUI動作、オートまで。
/// </summary>
public abstract class ISequenceHundle
{
	/// <summary>
	/// Runs the View coroutine; the coroutine stops if this object is destroyed or its GameObject
	/// is deactivated.
	/// </summary>
	public MonoBehaviour owner {get;set;}
	public UriElement element;
	public enum act
	{
		exit, initial, close, wait, action, attach, fadein, fadeout, text, none, shake,active,rest,flash,charachange,focus,depth
	};
	/// <summary>
	/// Parsed again from element on every read, so changing element.seq changes the step kind.
	/// </summary>
	public act seq{
		get
		{
			return getSeq(element);
		}
	}
	/// <summary>
	/// Time.time at construction, so it marks when View was started.
	/// </summary>
	public float starttime;
	public bool touched;
	public UILabel next;

	public abstract ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria);
	public abstract void close();
	public abstract bool isFinish();
	public abstract IEnumerator View();

	public ISequenceHundle(MonoBehaviour from,UriElement item)
	{
		owner = from;
		element = item;
		starttime = Time.time;
		owner.StartCoroutine(View());
	}

	public static ISequenceHundle factoryOfSequence(MonoBehaviour from,UriElement item)
	{
		var cs = getSeq(item);
		// fadein and fadeout both build SequenceHundleFade, and active and rest both build
		// SequenceHundleActive; none and the default branch both build SequenceHundleDefault.
		switch(cs)
		{
			case act.action:
				return new SequenceHundleAction(from,item);
			case act.shake:
				return new SequenceHundleShake(from,item);
			case act.attach:
				return new SequenceHundleAttach(from,item);
			case act.exit:
				return new SequenceHundleExit(from,item);
			case act.fadein:
				return new SequenceHundleFade(from,item);
			case act.fadeout:
				return new SequenceHundleFade(from,item);
			case act.none:
				return new SequenceHundleDefault(from,item);
			case act.initial:
				return new SequenceHundleSetupInitialize(from,item);
			case act.close:
				return new SequenceHundleSetupClose(from,item);
			case act.text:
				return new SequenceHundleText(from,item);
			case act.wait:
				return new SequenceHundleWait(from,item);
			case act.active:
				return new SequenceHundleActive(from,item);
			case act.rest:
				return new SequenceHundleActive(from,item);
			case act.flash:
				return new SequenceHundleFlash(from,item);
			case act.charachange:
				return new SequenceHundleCharaChange(from,item);
			case act.focus:
				return new SequenceHundleFocus(from,item);
			case act.depth:
				return new SequenceHundleDepth(from,item);
			default:
				return new SequenceHundleDefault(from,item);
		}
	}
	public static act getSeq(UriElement item)
	{
		return MyRefretion.parseEnum<act>(item.seq);
	}

	public enum chara_categ
	{
		playername,message,skip,chara,logbutton,logwindow,nexticon,
	};
	/// <summary>
	/// 会話中のキャラクターGameObjectを取得する
	/// </summary>
	/// <returns>The character.</returns>
	/// <param name="item">Item.</param>
	public static GameObject getCharacter(UriElement item)
	{
		// text steps use the shared message object; fadein and fadeout return null without a
		// lookup; action, shake, active, rest, flash, charachange, focus and depth use the
		// character named by the element; exit, initial, close, wait, attach and none fall through
		// and return null.
		GameObject _chara_obj = null;
		if(getSeq(item)==act.text)
		{
			_chara_obj = _getCharacter(chara_categ.message,item);
		}
		else if(getSeq(item)==act.fadein || getSeq(item)==act.fadeout)
		{
			return null;
		}
		else if(getSeq(item)==act.action)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.shake)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.active)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.rest)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.flash)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.charachange)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.focus)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		else if(getSeq(item)==act.depth)
		{
			_chara_obj = _getCharacter(chara_categ.chara,item);
		}
		return _chara_obj;
	}
	/// <summary>
	/// Lookup without an element; for chara the key becomes "chara@" because the name is null.
	/// </summary>
	public static GameObject getCharacter(chara_categ type)
	{
		return _getCharacter(type);
	}
	private static GameObject _getCharacter(chara_categ type,UriElement item=null)
	{
		// Returns null when there is no VSequence instance or the key is absent, since TryGetValue
		// leaves the out value null on a miss.
		GameObject _chara_obj = null;
		var key = _getCharacterKeyname (type,item!=null ? item.name : null);
		if (LocationEntityBase<VSequence>.getInstance () != null) {
			LocationEntityBase<VSequence>.getInstance ().characters.TryGetValue (key, out _chara_obj);
		}
		return _chara_obj;
	}
	
	private static string _getCharacterKeyname(chara_categ type,string name)
	{
		// Example: chara with name "hero" gives "chara@hero", while message gives "message"
		// whatever the name, so every category other than chara is one shared slot.
		switch(type)
		{
		case chara_categ.chara:
			return string.Format("{0}@{1}",type.ToString (),name);
		default:
			return type.ToString();
		}
	}

	/// <summary>
	/// 会話中のキャラクターGameObjectを更新する
	/// </summary>
	/// <param name="item">Item.</param>
	public static void setCharaceter(chara_categ categ,UriElement item,GameObject go)
	{
		// Without a VSequence instance nothing is registered.
		if(LocationEntityBase<VSequence>.getInstance ()==null)return;
		
		// item must not be null, even for categories whose key ignores the name. The new object
		// replaces any earlier one under the same key.
		var key = _getCharacterKeyname(categ,item.name);
		LocationEntityBase<VSequence>.getInstance ().characters[key] = go;

		switch(categ)
		{
		// message and playername labels start empty.
		case chara_categ.message:
			go.GetComponentInChildren<UILabel>().text = null;
			break;
		case chara_categ.playername:
			go.GetComponentInChildren<UILabel>().text = null;
			break;
		case chara_categ.logwindow:
			// The logwindow label is also handed to the log panel controller as its message
			// target.
			var label = go.GetComponentInChildren<UILabel>();
			label.text = null;
			SequenceLogPanelController.getInstance().logmessage = label;
			break;
		case chara_categ.nexticon:
			// nexticon starts hidden; skip, chara and logbutton are only registered.
			NGUITools.SetActive(go,false);
			break;
		}
	}

	/// <summary>
	/// このシーケンスの初期化を指示する
	/// </summary>
	protected void call_Sequence_Initialize()
	{
		Debug.Log("call_Sequence_Initialize");
		var seq_initialize_obj = act.initial.ToString ();
		// Passes the name "initial" to LoaderAttatch under the VSequence object.
		LoaderAttatch.CreateAutoComponentObjectFromIndex(LocationEntityBase<VSequence>.getInstance().gameObject,seq_initialize_obj);
	}
	
	/// <summary>
	/// このシーケンスの解体を指示する
	/// </summary>
	protected void call_Sequence_Close()
	{
		var seq_close_obj = act.close.ToString ();
		LoaderAttatch.CreateAutoComponentObjectFromIndex(LocationEntityBase<VSequence>.getInstance().gameObject,seq_close_obj);
	}
	
	public static void executeSkip()
	{
		Debug.Log("call executeSkip");
		// Constructing the handler is the whole effect: its base constructor starts View on the
		// VSequence instance, so the local is never read.
		var cl = new SequenceHundleSetupClose (LocationEntityBase<VSequence>.getInstance(),new UriElement(){name="executeSkip"});
	}

	/// <summary>
	/// このシーケンスの解体を指示し、シナリオボリューム担当のタイトルに戻る
	/// </summary>
	protected static void toExit()
	{
		Debug.Log("call toExit");

		// Like executeSkip, the exit handler does its work through the coroutine started in its
		// constructor.
		var cl = new SequenceHundleExit (LocationEntityBase<VSequence>.getInstance(),new UriElement(){name="toExit"});
	}
	
	protected static void toFadein(float t)
	{
		// Runs on the BackGroundFrame instance; the element carries only the duration t and the
		// fade kind.
		var fi = new SequenceHundleFade (LocationEntityBase<BackGroundFrame>.getInstance(),new UriElement(){seq_time=t,seq=act.fadein.ToString()});
	}
	
	protected static void toFadeout(float t)
	{
		var fo = new SequenceHundleFade (LocationEntityBase<BackGroundFrame>.getInstance(),new UriElement(){seq_time=t,seq=act.fadeout.ToString()});
	}
}
