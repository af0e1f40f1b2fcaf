/*
 * Drives the loading screen as a scene-wide singleton: Start registers the instance, and every
 * static entry point does nothing until then. Three layouts, one per eType, are found in Awake and
 * shown one at a time through ActiveObj. The LoadTips coroutine fills tipsData from JSON and wires
 * the tip buttons, and until it finishes _View ignores requests. View(true) shows the current
 * layout and tweens it in, while Update hides it again once LoadBase reports no load in progress.
 * On the battle layout an enemy picture slides across as two progress values, set by setEnemyPar
 * and addEnemyPar2, are eased over 30 frames.
 */
using UnityEngine;
using System.Collections;
using GameUtil = UtilityGame;
using LitJson;

public class LoaderSymbolController : SystemBase<LoaderSymbolController>
{
	public enum eType
	{
		NORMAL,
		LONG,
		BATTLE,
		MAX,
	}

	[System.Serializable]
	public class TipsData : ISetting
	{
		public string tips_name { get; set; }
		public string tips_message_text { get; set; }
	};

	/// <summary>
	/// Gate for _View and _ChangeTipsText; LoadTips sets it even when the JSON failed to parse.
	/// </summary>
	private bool IsLoadTips = false;

	private float EnemyPar = 0.0f;
	private float EnemyParNow = 0.0f;
	private float EnemyParBefore = 0.0f;
	private float EnemyParAfter = 0.0f;
	/// <summary>
	/// Frames over which each progress value eases from its Before value to its After value.
	/// </summary>
	private float EnemyCntMax = 30;
	private float EnemyCnt = 0;

	/// <summary>
	/// Count of addEnemyPar2 steps taken toward EnemyPar2ObjCntMax; the max stays 0 until
	/// _startEnemyUpdate, so steps before then are ignored.
	/// </summary>
	private int EnemyPar2ObjCnt = 0;
	private int EnemyPar2ObjCntMax = 0;
	private float EnemyPar2ObjCnt2 = 0;
	private float EnemyPar2Now = 0.0f;
	private float EnemyPar2Before = 0.0f;
	private float EnemyPar2After = 0.0f;
	private float EnemyPar2Cnt = 0;
	
	/// <summary>
	/// Left edge of the enemy picture in world x and the distance it travels at full progress, so
	/// it ends at 0.65.
	/// </summary>
	private static float EnemySpritePosXMin = -0.85f;
	private static float EnemySpritePosXLen = 1.5f;

	private static LoaderSymbolController instanse = null;

	private eType type;
	public eType UIType{
		get{ return type;}
		set{ type = value;}
	}

	private bool mPrevState = false;
	
	/// <summary>
	/// Indexed by (int)eType; MAX is only the array length, not a layout.
	/// </summary>
	private GameObject[] mLoading = new GameObject[(int)eType.MAX];

	private System.Collections.Generic.Dictionary<string, TipsData> tipsData =
	new System.Collections.Generic.Dictionary<string, TipsData>();

	/// <summary>
	/// Builds fresh settings from instanse on each read, so it must not be read before Start. Index
	/// 0 is the hide tween with a 0.2 s move time, and index 1 is the show tween at full alpha.
	/// </summary>
	private static object[] loading_symbol_setting
	{
		get{
			return new object[] {
				new DialogController.DialogSetting()
				{
					target = instanse.gameObject,
					tween_movetime = 0.2f,
					tween_scale = Vector3.one,
					pos = Vector3.zero,
					tween_type = iTween.EaseType.easeInOutQuart,
				},
				new DialogController.DialogSetting()
				{
					target = instanse.gameObject,
					tween_scale = Vector3.one,
					tween_alpha = 1.0f,
					pos = Vector3.zero,
					tween_type = iTween.EaseType.easeInOutQuart,
				},
			};
		}
	}

	public static void View(bool bl)
	{
		if(instanse != null) instanse._View(bl);
	}

	private void _View(bool bl)
	{
			if (!IsLoadTips) {
				return;
			}

		// Showing re-activates the layout on every call, so a changed UIType takes effect even
		// when the visible state has not changed.
		if (bl) {
			ActiveObj(UIType, true);
		}

		// Update calls this every frame while no load runs, and this check keeps the tween from
		// restarting each time. The string forms of Stop/StartCoroutine are paired because Unity's
		// StopCoroutine(string) only halts coroutines started by name.
		if (mPrevState != bl) {
			mPrevState = bl;
			
			StopCoroutine("play");
			iTween.StopByName(gameObject, "loading");
			StartCoroutine("play", bl);
		}
	}

	private IEnumerator play(bool bl)
    {
		DialogController.DialogSetting setting = loading_symbol_setting[bl?1:0] as DialogController.DialogSetting;
		NGUIUtil_TweenController.Begin(DialogController.Get(setting));
		float time = setting.tween_movetime;
		// Hiding waits for the tween's move time before deactivating the layout, then picks a
		// fresh random tip for the next showing.
		if (!bl)
		{
			yield return new WaitForSeconds(time);
		}

		if (!bl)
		{
			ActiveObj(UIType, false);
			_ChangeTipsText();
		}
	}

	private void Awake()
	{
		// Runs before Start, which needs these slots filled to copy the layer onto each layout.
		// LONG maps to loading1 and NORMAL to loading2.
		mLoading[(int)eType.LONG] = transform.Find("UI_layout_loading1").gameObject;
		mLoading[(int)eType.NORMAL] = transform.Find("UI_layout_loading2").gameObject;
		mLoading[(int)eType.BATTLE] = transform.Find("UI_layout_loading3").gameObject;
	}

	private void Update()
	{
		if (!LoadBase.isLoading()) {
			_View(false);
		}
	}
	
	void EVENT_OnClick()
	{
		_ChangeTipsText();
	}

	private void _ChangeTipsText()
	{
		if (IsLoadTips) {
			// Random.Range with ints excludes its upper bound, so i runs from 1 to Count: with
			// keys "1" to "5", each tip is reachable. A missing key leaves the current text
			// unchanged.
			int i = Random.Range(1, tipsData.Count + 1);
			if (tipsData.ContainsKey(i.ToString())) { 
				TipsData data = tipsData[i.ToString()];

				// Only the battle and long layouts get tip text; the NORMAL layout is not touched
				// here.
				BattleLoad.transform.Find("pop_window/tips/tips_number").GetComponent<UILabel>().text = data.tips_name;
				BattleLoad.transform.Find("pop_window/tips/tips_text").GetComponent<UILabel>().text = data.tips_message_text;
				BattleLoad.transform.Find("pop_window/tips/tips_number").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
				BattleLoad.transform.Find("pop_window/tips/tips_text").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;

				LongLoad.transform.Find("pop_window/tips/tips_number").GetComponent<UILabel>().text = data.tips_name;
				LongLoad.transform.Find("pop_window/tips/tips_text").GetComponent<UILabel>().text = data.tips_message_text;
				LongLoad.transform.Find("pop_window/tips/tips_number").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
				LongLoad.transform.Find("pop_window/tips/tips_text").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
			}
		}
	}

	private void Start()
	{
		// Registers the singleton; every static method checks instanse and does nothing until this
		// runs.
		instanse = this;
		LongLoad.layer = gameObject.layer;
		NormalLoad.layer = gameObject.layer;
		BattleLoad.layer = gameObject.layer;

		StartCoroutine(LoadTips());		
	}

	IEnumerator LoadTips()
    {
		TextAsset result = FactoryPrefab.Load<TextAsset>("Text/LoadJsons_TipsSetting");
		// A parse failure is logged and may leave tipsData empty, but the panels are still wired
		// and IsLoadTips is still set, so _ChangeTipsText then finds no key and changes nothing.
		try
		{
			TipsData[] list = JsonMapper.ToObject<TipsData[]>(result.text);
			foreach (TipsData v in list)
			{
				ISetting setting = v;
				tipsData[setting.index] = v;
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError("LoadTips no json key {0}",e);
		}

		LongLoad.transform.Find("pop_window/tips").gameObject.SetActive(true);
		LongLoad.transform.Find("pop_window/tips/handbook").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "EVENT_OnClick"));

		BattleLoad.transform.Find("pop_window/tips").gameObject.SetActive(true);
		BattleLoad.transform.Find("pop_window/tips/handbook").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "EVENT_OnClick"));


		IsLoadTips = true;
		_ChangeTipsText();

		// Waits one frame before choosing the NORMAL layout and hiding everything, so the screen
		// starts hidden until View(true).
		yield return true;


		UIType = eType.NORMAL;
		ActiveObj(UIType, false);

		Debug.Log("********************** LoadTips end");
	}
	
	private void ActiveObj(eType type, bool b)
	{
		// At most one layout is ever active: the chosen type gets b and all the others are
		// switched off.
		for (int i = 0; i < mLoading.Length; i++)
		{
			if (i == (int)type)
			{
				mLoading[i].SetActive(b);
			}
			else
			{
				mLoading[i].SetActive(false);
			}
		}
	}

	private GameObject LongLoad
	{
		get { return mLoading[(int)eType.LONG]; }
	}

	private GameObject NormalLoad
	{
		get { return mLoading[(int)eType.NORMAL]; }
	}

	private GameObject BattleLoad
	{
		get { return mLoading[(int)eType.BATTLE]; }
	}

	public static void setupEnemyObj() {
		if (instanse != null) { 
			GameObject sp = instanse.BattleLoad.transform.Find("loading_animation/enemyPic").gameObject;
			Vector3 pos = sp.transform.position;
			pos.x = EnemySpritePosXMin;
			sp.transform.position = pos;
			SetBattleSprite(null);
		}
	}

	/// <summary>
	/// Only a target above the current one is accepted; the ease then restarts from the value shown
	/// now, so the picture does not jump back.
	/// </summary>
	public static void setEnemyPar(float enemypar) {
		if (instanse != null) { 
			if (enemypar > instanse.EnemyParAfter) { 
				instanse.EnemyParBefore = instanse.EnemyParNow;
				instanse.EnemyParAfter = enemypar;

					instanse.EnemyCnt = 0;

				instanse.EnemyPar = enemypar;
			}
		}
	}

	/// <summary>
	/// Each call raises the second target by 1/EnemyPar2ObjCntMax: with 8 enemy settings the max is
	/// 20, so five calls aim at 0.25. Calls past the max are ignored.
	/// </summary>
	public static void addEnemyPar2()
	{
		if (instanse != null) { 
			if (instanse.EnemyPar2ObjCnt >= instanse.EnemyPar2ObjCntMax) {
				return;
			}
			instanse.EnemyPar2ObjCnt ++;

				instanse.EnemyPar2Cnt = 0;
			instanse.EnemyPar2Before = instanse.EnemyPar2Now;
			instanse.EnemyPar2After = (float) instanse.EnemyPar2ObjCnt / (float) instanse.EnemyPar2ObjCntMax;
		}
	}

	/// <summary>
	/// True once the summed progress times 0.51 reaches 1. Both values at 0.98 give 0.9996 and
	/// false, and both at 1.0 give 1.02 and true. With no instance it returns true.
	/// </summary>
	public static bool chkEnemyRun()
	{
		if (instanse != null) { 
			Debug.Log("chkEnemyRun() {0}", (instanse.EnemyParNow + instanse.EnemyPar2Now) * 0.505f);
			return (instanse.EnemyParNow + instanse.EnemyPar2Now) * 0.51f >= 1.0f ? true : false;
		}
		
		return true;
	}

	private void _startEnemyUpdate()
	{
		// Stopping first keeps a second copy of the loop from running when a new battle load
		// starts before the old loop has ended.
		StopCoroutine("UpdateEnemyLoader");
		GameObject sp = BattleLoad.transform.Find("loading_animation/enemyPic").gameObject;
		sp.SetActive(true);
		Vector3 pos = sp.transform.position;
		pos.x = EnemySpritePosXMin;
		sp.transform.position = pos;
		
		EnemyPar = 0.0f;
		EnemyParNow = 0.0f;
		EnemyParBefore = 0.0f;
		EnemyParAfter = 0.0f;
		EnemyCnt = 0;
		
		EnemyPar2Now = 0.0f;
		EnemyPar2Before = 0.0f;
		EnemyPar2After = 0.0f;
		System.Collections.Generic.Dictionary<string, EnemySetting> s = ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll();
		EnemyPar2ObjCnt = 0;
		// Twelve steps beyond one step per enemy setting entry.
		EnemyPar2ObjCntMax = s.Count + 12;

		StartCoroutine("UpdateEnemyLoader");
	}

	private void _stopEnemyUpdate()
	{
		StopCoroutine("UpdateEnemyLoader");
		BattleLoad.transform.Find("loading_animation/enemyPic").gameObject.SetActive(false);
	}

	public static void startEnemyUpdate()
	{
		if (instanse == null) return;

		instanse._startEnemyUpdate();
	}

	public static void stopEnemyUpdate()
	{
		if (instanse == null) return;

		instanse._stopEnemyUpdate();
	}

	/// <summary>
	/// Advances one step per frame only while the battle layout is selected and the enemy sprite is
	/// set; frames without a sprite do not advance the counters.
	/// </summary>
	IEnumerator UpdateEnemyLoader()
	{
		while (true) { 
			if (UIType != eType.BATTLE) break;
			UI2DSprite sp = instanse.BattleLoad.transform.Find("loading_animation/enemyPic").GetComponent<UI2DSprite>();
			if (sp.sprite2D == null) { 
				yield return new WaitForEndOfFrame();
				continue;
			}

			EnemyCnt += 1.0f;
			EnemyPar2Cnt += 1.0f;

			// Linear ease: Before 0.2, After 0.6 and 15 of 30 frames give 0.4. The counters are
			// not capped at 30, so later frames carry the value past After until the 1.0 clamp.
			EnemyParNow = EnemyParBefore + (EnemyParAfter - EnemyParBefore) * (EnemyCnt / EnemyCntMax);
			EnemyPar2Now = EnemyPar2Before + (EnemyPar2After - EnemyPar2Before) * (EnemyPar2Cnt / EnemyCntMax);
			if(EnemyParNow >= 1.0f) EnemyParNow = 1.0f;
			if(EnemyPar2Now >= 1.0f) EnemyPar2Now = 1.0f;

			float tempPar = (EnemyParNow + EnemyPar2Now) * 0.5f;
			if(tempPar > 1.0f) tempPar = 1.0f;

			GameObject enemyObj = BattleLoad.transform.Find("loading_animation/enemyPic").gameObject;
			Vector3 Pos = enemyObj.transform.position;
			// An average progress of 0.5 puts the picture at -0.85 + 0.75 = -0.1.
			Pos.x = EnemySpritePosXMin + EnemySpritePosXLen * tempPar;
			enemyObj.transform.position = Pos;

			Debug.Log("******************** ************ ********** ********-********** {0}/{1}--- [{2}/{3}]", EnemyParNow, EnemyPar2Now, (EnemyParNow + EnemyPar2Now) * 0.5f, Pos.x);

			// Ends only when both values reach 1; otherwise it waits for the next frame.
			if ((EnemyParNow + EnemyPar2Now) * 0.5f >= 1.0f) break;
			yield return new WaitForEndOfFrame();

		}
	}

	/// <summary>
	/// Free aspect plus MakePixelPerfect resize the widget to the new sprite's own size, and a
	/// target, if given and not destroyed, then supplies the local scale. Passing null clears the
	/// picture, which pauses UpdateEnemyLoader.
	/// </summary>
	public static void SetBattleSprite(Sprite sprite,GameObject target=null)
	{
		if (instanse != null) { 
			UI2DSprite sp = instanse.BattleLoad.transform.Find("loading_animation/enemyPic").GetComponent<UI2DSprite>();
			sp.sprite2D = sprite;
			sp.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			sp.MakePixelPerfect();

			if (target)
			{
				sp.transform.localScale = target.transform.localScale;
			}
		}
	}
}
