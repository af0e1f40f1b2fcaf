/*
 * Drives a singleton loading dialog. Static setActive calls store the current asset-bundle loader,
 * start a show or hide tween only when the requested state changes, and refresh the status label
 * and slider from the shared reserve list. Progress combines how many reserve entries are marked
 * done with the active loader's own fraction. Play arms a one-shot callback that deactivates the
 * dialog after a hide tween, and GetSetting supplies the tween values for each index. While tips
 * are visible, Update swaps in a random tip about every eight seconds, picking it by its index
 * string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Dialog loading controller.
/// </summary>
public class DialogLoadingController : DialogController
{
	/// <summary>
	/// The tips change time.
	/// </summary>
	private float mTipsChangeTime = 0.0f;

	/// <summary>
	/// The mTipsData.
	/// </summary>
	private Dictionary<string , LoaderSymbolController.TipsData> mTipsData = new Dictionary<string , LoaderSymbolController.TipsData>();

	/// <summary>
	/// The mSlider.
	/// </summary>
	public GameObject mSlider;

	/// <summary>
	/// The mNoteText.
	/// </summary>
	public GameObject mNoteText;

	/// <summary>
	/// The mTips.
	/// </summary>
	public GameObject mTips;

	/// <summary>
	/// The instance.
	/// </summary>
	private static DialogLoadingController instance = null;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static DialogLoadingController getInstance()
	{
		// Returns whichever instance ran Awake most recently; it is null until one has, which is
		// why the static methods check it first.
		return instance;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// Update mTips.
		if (mTips != null) {
			// Visibility is reapplied every frame, so setTipsVisble takes effect on the next
			// Update.
			mTips.SetActive (mTipsVisble);
			if (mTipsVisble) {
				// change Message.
				if (8.0f <= mTipsChangeTime) {
					// Integer Random.Range excludes its upper bound, so idx falls in 1..Count;
					// with five tips, idx is one of 1 to 5. If no tip has that index string, the
					// current tip stays on screen.
					var idx = UnityEngine.Random.Range (1, mTipsData.Count + 1);
					if (mTipsData.ContainsKey (idx.ToString ())) {
						var data = mTipsData [idx.ToString ()];
						
						instance.transform.Find ("UI_layout_load/tips/tips_number").GetComponent<UILabel> ().text = data.tips_name;
						instance.transform.Find ("UI_layout_load/tips/tips_text").GetComponent<UILabel> ().text = data.tips_message_text;

						instance.transform.Find ("UI_layout_load/tips/tips_number").GetComponent<UILabel> ().alignment = NGUIText.Alignment.Left;
						instance.transform.Find ("UI_layout_load/tips/tips_text").GetComponent<UILabel> ().alignment = NGUIText.Alignment.Left;
					}
					// The timer resets whether or not a tip was found, so a miss waits another
					// full interval.
					mTipsChangeTime = 0;
				}
				// The timer advances after the check, so a swap happens once at least eight
				// seconds of frame time have accumulated.
				mTipsChangeTime += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	private void Initialize()
	{
		// Create Tips Data.
		var info = FactoryPrefab.Load<TextAsset> ("Text/LoadJsons_TipsSetting");
		var JSON = LitJson.JsonMapper.ToObject<LoaderSymbolController.TipsData[]> (info.text);
		foreach (var v in JSON) {
			ISetting json = v;
			// Tips are keyed by the index string from ISetting; a duplicate index overwrites the
			// earlier entry.
			mTipsData [json.index] = v;
		}
		mTipsChangeTime = 0;
		var idx = UnityEngine.Random.Range (1, mTipsData.Count + 1);
		if (mTipsData.ContainsKey (idx.ToString ())) {
			var data = mTipsData [idx.ToString ()];
			
			instance.transform.Find ("UI_layout_load/tips/tips_number").GetComponent<UILabel> ().text = data.tips_name;
			instance.transform.Find ("UI_layout_load/tips/tips_text").GetComponent<UILabel> ().text = data.tips_message_text;
			
			instance.transform.Find ("UI_layout_load/tips/tips_number").GetComponent<UILabel> ().alignment = NGUIText.Alignment.Left;
			instance.transform.Find ("UI_layout_load/tips/tips_text").GetComponent<UILabel> ().alignment = NGUIText.Alignment.Left;
		}

		// Find Root Object.
		#region inspector
		var t = instance.transform.Find ("UI_layout_load/Slider");
		// Each reference is replaced only when the child exists; otherwise the value set in the
		// inspector is kept.
		if (t != null) {
			mSlider = t.gameObject;
		}
		
		t = instance.transform.Find ("UI_layout_load/bg/note_text");
		if (t != null) {
			mNoteText = t.gameObject;
		}
		
		t = instance.transform.Find ("UI_layout_load/tips");
		if (t != null) {
			mTips = t.gameObject;
		}
		#endregion
		
		// Initialization ends by starting the Hidden tween with no callback name.
		hidden ();
	}
	
	public void hidden()
	{
		NGUIUtil_TweenController.Begin(instance.Hidden(), string.Empty);
	}

	public bool isAllDownload;
	[ContextMenu("CheckReserve")]
	void debugCheckReserve()
	{
		// Context-menu helper that copies the reserve list into the serialized _CheckReserve list
		// so its entries can be inspected.
		this._CheckReserve = reserve.Select(c => new CheckReserve() { name = c.Key, check = c.Value }).ToList();
	}
	[System.Serializable]
	public class CheckReserve
	{
		public string name;
		public bool check;
	}
	[SerializeField]
	List<CheckReserve> _CheckReserve = new List<CheckReserve>();

	/// <summary>
	/// Gets the reserve.
	/// </summary>
	/// <value>The reserve.</value>
	public static List<AssetBundleDLFromXML.ReserveStatus> reserve
	{
		get
		{
			return AssetBundleDLFromXML.information_reserve_collection;
		}
	}

	public static int progress_count
	{
		get
		{
			var c = reserve.Where (c => c.Value == true).ToArray().Count();
			// Counts completed entries plus one for the entry in progress, capped at the total: 2
			// of 5 done gives 3, and 5 of 5 gives 5.
			return c + 1 < reserve_count ? (c + 1) : reserve_count;
		}
	}
	/// <summary>
	/// Gets the reserve_count.
	/// </summary>
	/// <value>The reserve_count.</value>
	public static int reserve_count
	{
		get
		{
			return reserve.Count();
		}
	}
	UILabel label = null;
	private void Attach_Label(VALVORIASendMessageTelegram args)
	{
		label = args.gameObject.GetComponentInChildren<UILabel>();
	}
	LoadAssetBundles_Containts _loader = null;
	/// <summary>
	/// False when no loader is set.
	/// </summary>
	protected bool isCacheLoader { get { return _loader != null ? _loader.isCacheLoader : false; } }

	/// <summary>
	/// Gets the progress.
	/// </summary>
	/// <value>The progress.</value>
	float progress
	{
		get
		{
			if(_loader != null)
			{
				// Spreads progress across entries. With 4 entries, 1 done (progress_count 2) and
				// the loader at 0.5, p = (1 + 0.5) / 4 = 0.375. A single entry uses the loader
				// fraction directly.
				var p = reserve_count > 1 ? ((float)(progress_count - 1 + _loader.progress) / reserve_count) : _loader.progress;
				return (p > 1.0f) ? 1.0f : p;
			}
			return 0f;
		}
	}


	/// <summary>
	/// Looked up on each access rather than cached.
	/// </summary>
	UISlider slider { get { return GetComponentInChildren<UISlider>(); } }
	void setProgress()
	{
		var slider = this.slider;
		if(slider != null && _loader != null)
		{
			slider.value = progress;
		}
	}
	/// <summary>
	/// Arguments are right-aligned to width 3, and the percentage is truncated, so a progress of
	/// 0.999 gives 99.
	/// </summary>
	static string message() { return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, new object[]{ string.Format("{0,3}", progress_count), string.Format("{0,3}", reserve_count), string.Format("{0,3}", (int)(instance.progress * 100)), download_debug_string }); }
	/// <summary>
	/// The first argument is the "n / total" counter only when there is more than one entry;
	/// otherwise it is null.
	/// </summary>
	static string message_singledownload() 
	{
		return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, new object[]{
			reserve_count > 1 ? string.Format("{0,3} / {1,3}", progress_count, reserve_count) : null,
			string.Format("{0,3}", reserve_count), 
			string.Format("{0,3}", (int)(instance.progress * 100)),
			download_debug_string 
		});
	}
	static string message_cachecheck() 
	{
		// The first argument is the truncated percentage followed by a full-width percent sign.
		return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, new object[]{
			string.Format("{0,3}％", (int)(instance.progress * 100)),
			string.Format("{0,3}", reserve_count), 
			string.Format("{0,3}", (int)(instance.progress * 100)),
			download_debug_string 
		});
	}


	static string download_debug_string
	{
		get {
			// Returns null unless the debug level is positive. Otherwise it names the first entry
			// not yet done, or every key once all entries are done, followed by the counter.
			if (LoaderSetting.instance.Debug_LoadPrefab_Level > 0)
			{
				if (0 < reserve.Where(c => c.Value == false).Count())
				{
					var s = reserve.Where(c => c.Value == false).Select(c => c.Key).ToArray();
					return (0 < s.Length)
						? "[ debug: " + s[0] + ": " + progress_count + "/" + reserve_count + " ]"
						: "[ debug: " + " - " + ": " + progress_count + "/" + reserve_count + " ]"
						;
				}
				else
				{
					return "[ debug: (" + string.Join(",", reserve.Select(c => c.Key).ToArray()) + "): " + progress_count + "/" + reserve_count + " ]";
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Sets the active state of the dialog.
	/// </summary>
	/// <param name="bl">If set to <c>true</c> bl.</param>
	/// <param name="loader">Loader.</param>
	public static void setActive(bool bl, LoadAssetBundles_Containts loader = null)
	{
		if(instance == null) { return; }
		// The loader is replaced on every call, even with null, which makes progress 0 and stops
		// setProgress from touching the slider.
		instance._loader = loader;
		// The tween starts only on a change, so repeated calls with the same value just refresh
		// the label and slider.
		if(instance.lastSwtich != bl)
		{
			// The object is activated for both show and hide so the tween can run; hiding
			// deactivates it again in the Play callback.
			instance.gameObject.SetActive(true);
			Debug.Log("DialogLoading   ...play {0}\n{1}", bl, LoadUri.getUriName(instance.transform));
			// The coroutine runs on the BackGroundFrame instance, not on this object.
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(instance.Play(bl ? instance.Enable() : instance.Disable(), bl));
		}
		// The label is set only through Attach_Label, and until then no text is written. Priority
		// order is all-download, then cache check, then single download.
		if(bl && instance.label != null)
		{
			if(instance.isAllDownload)
			{
				instance.label.text = DialogLoadingController.message();
			}
			else if(instance.isCacheLoader)
			{
				instance.label.text = DialogLoadingController.message_cachecheck();
			}
			else
			{
				instance.label.text = DialogLoadingController.message_singledownload();
			}
		}
		instance.setProgress();
		// Recorded last, so the next call compares against this request.
		instance.lastSwtich = bl;
	}

	/// <summary>
	/// Sets the tips visble.
	/// </summary>
	/// <param name="bVisble">If set to <c>false</c> b visble.</param>
	public static void setTipsVisble(bool bVisble)
	{
		if(instance == null) { return; }
		instance.mTipsVisble = bVisble;
	}
	public bool lastSwtich = false;
	public static float[] tween_movetime = new float[]{0.3f, 0.1f};
	public static float[] tween_alpha = new float[]{1f, 0f};
	public static Vector3[] tween_scale = new Vector3[]{Vector3.one, Vector3.one};
	public static Vector3[] pos = new Vector3[] {Vector3.zero, Vector3.zero };
	public static iTween.EaseType[] tween_type = new iTween.EaseType[]{iTween.EaseType.easeInOutCubic, iTween.EaseType.easeInOutCubic};
	
	protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false)
	{
		// Armed before the tween begins; when hiding (tomasking false), the callback deactivates
		// the dialog once the tween finishes.
		CallbackAction = new System.Action(()=>{ if(tomasking == false) { instance.gameObject.SetActive(false); }});
		ScreenMaskController.setActive(tomasking);
		// The tween is begun with OnPlayCallBack named as its callback, and the coroutine ends at
		// once while the tween continues.
		NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");
		yield break;
	}
	public GameObject tween_target { get; set; }
	public System.Action CallbackAction { get; set; }
	void OnPlayCallBack()
	{
		try
		{
			if(CallbackAction != null)
			{
				CallbackAction();
			}
			// Cleared after running so it fires only once; if the action throws, this line is
			// skipped and the error is logged with the target object.
			CallbackAction = null;
		}
		catch(System.Exception e)
		{
			var setting = GetSetting(0);
			Debug.LogError("Exception!\n----------------------\n{0}\n----------------------\n{1}", setting.target, e);
		}
	}
	protected override DialogSetting GetSetting(int index)
	{
		// The index picks from the parallel static arrays: 0 gives 0.3 s and alpha 1, and 1 gives
		// 0.1 s and alpha 0. Scale and position match in both, and any other index throws.
		return new DialogSetting() {
			// Required.
			target = gameObject,
			alpha_target = gameObject,
			tween_movetime = tween_movetime[index],
			tween_scale = tween_scale[index],
			tween_alpha = tween_alpha[index],
			pos = pos[index],
			tween_type = tween_type[index]
		};
	}
	/// <summary>
	/// Defaults to true, so tips show unless setTipsVisble(false) is called.
	/// </summary>
	public bool mTipsVisble = true;
}
