/*
 * Base class for NGUI scroll lists, driven by a step machine in updateControll. RequestList calls
 * getListStart, WaitRequestList waits for the subclass's IsReady, and Init calls createListItem
 * and then settingList; ListView idles, and ListReset runs resettingList when a subclass sets that
 * step. Beforehand, the layout prefab message finds scroll_view, lets the subclass choose the list
 * root, and records and hides each child of that root in objectDic as a template. Rows made with
 * createChildObject are tracked in items for ClearItemAll, and refreshUIPanelStatic repositions
 * the grid while the panel is temporarily non-static.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ScrollViewBase : UIControllBase
{
	/// <summary>
	/// ステップ.
	/// </summary>
	protected enum Step
	{
		/// <summary>
		/// This is the first value, so a new component starts by requesting its list.
		/// </summary>
		RequestList,
		WaitRequestList,
		Init,
		ListReset,
		ListView,
	}
	
    protected UnityEngine.Object imagePrefab;
	
	protected UIPanel listPanel;
	protected UIScrollView scrollView;

	/// <summary>画像コンポーネント情報.</summary>
	protected Dictionary<string, UnityEngine.GameObject> objectDic = new Dictionary<string, GameObject>();
	
	protected Dictionary<string, UIAtlas> atlasDic = new Dictionary<string, UIAtlas>();
	
	/// <summary>
	/// Holds every object made by createChildObject, pagers included, so that ClearItemAll can
	/// destroy them all.
	/// </summary>
	protected List<ScrollViewItemBase> items = new List<ScrollViewItemBase>();
	
	/// <summary>リストのオブジェクト.</summary>
	protected Transform listOrigin;

	/// <summary>リストのギャップ.</summary>
	protected bool gridRepositionFinish;
	
	/// <summary>ページ情報要求のステップ.</summary>
	protected ScrollViewBase.Step listStep;

	protected abstract bool IsReady { get; }

	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="root">報酬告知ウィンドウ領域ゲームオブジェクト.</param>
	protected abstract void initLayout (Transform root);

	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="listView">スクロールビュー.</param>
	protected abstract Transform initListView(Transform listView);
	
	/// <summary>
	/// スクロールビューのアイテム情報初期化.
	/// </summary>
	protected abstract void createListItem();

	/// <summary>
	/// スクロールビューのアイテム設定.
	/// </summary>
	protected abstract void settingList();

	protected abstract void getListStart();
	protected abstract void uiReposition();

	
	/// <summary>
	/// リセット時処理
	/// </summary>
	protected virtual void resettingList(){}
	
	/// <summary>
	/// 全アイテム破棄.
	/// </summary>
	public
	void
	ClearItemAll()
	{
		this.items.ForEach(
			(obj) => {
				// Destroyed Unity objects compare equal to null, so rows already destroyed
				// elsewhere are skipped.
				if(obj != null) {
					UnityEngine.Object.Destroy(obj.gameObject);
				}
			}
		);
		this.items.Clear();
	}

	/// <summary>
	/// ダイアログ表示.
	/// </summary>
	protected
	void
	showDialog(string[] message, DialogController.Customize submitCustom, DialogController.Customize yesCustom, DialogController.Customize noCustom)
	{
		Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
		if (submitCustom != null) {
			customize.Add(DialogController.selector.submit, submitCustom);
		}
		if (yesCustom != null) {
			customize.Add(DialogController.selector.yes, yesCustom);
		}
		if (noCustom != null) {
			customize.Add(DialogController.selector.no, noCustom);
		}
		DialogController.setActive(message, customize);
	}

	/// <summary>
	/// エラーダイアログ表示.
	/// </summary>
	protected
	void
	showErrorDialog()
	{
		// The message must split on commas into at least three parts: two dialog lines and then
		// the button text.
		string[] customMessage = Messages.get(
			LocationEntityBase<BackGroundFrame>.getInstance().transform,
			"ILoadJsonUserNlib.getMessage"
		).Split(',');
		
		this.showDialog(
			new string[2]{customMessage[0], customMessage[1]},
			new DialogController.Customize() {
				text = customMessage[2],
				action = () => {
					DialogController.setActive(false, false);
				}
			},
			null,
			null
		);
	}
	
	/// <summary>
	/// スクロールビュー上にアイテムを作る.
	/// </summary>
	/// <param name="prefab">プレハブ.</param>
	/// <param name="objName">オブジェクト名.</param>
	/// <returns>オブジェクト.</returns>
	protected
	T
	createChildObject<T>(UnityEngine.Object prefab, string objName) where T : ScrollViewItemBase
	{
		GameObject newObj = null;
		T obj = null;
		// Without a list root, nothing is instantiated or tracked and null is returned.
		if (null != this.listOrigin)
		{
			// The template is cloned, renamed, placed under the list root and activated, because
			// templates were hidden when the layout loaded. T is then added as a new component on
			// the clone.
			newObj = Instantiate (prefab) as GameObject;
			newObj.name = objName;
			ScrollViewBase.SetParent(newObj, this.listOrigin);
			NGUITools.SetActive(newObj, true);
			obj = newObj.AddComponent<T> ();
			this.items.Add (obj);
		}
		return obj;
	}

	/// <summary>
	/// 指定した名前の子オブジェクトを探す.
	/// </summary>
	/// <returns>オブジェクト.</returns>
	/// <param name="partsRoot">コンテナ.</param>
	/// <param name="objPath">オブジェクト名.</param>
	protected
	Transform
	findChildObject(Transform partsRoot, string objPath)
	{
		Transform partsObj = partsRoot.Find(objPath);
		if(partsObj != null) {
			// A found object is registered in objectDic under its own name, so it can later serve
			// as a template.
			objectDic[partsObj.name] = partsObj.gameObject;
		}
		return partsObj;
	}

	/// <summary>
	/// 指定した名前の子オブジェクトから指定したタイプのコンポーネントを探す.
	/// </summary>
	/// <returns>オブジェクト.</returns>
	/// <param name="partsRoot">コンテナ.</param>
	/// <param name="objPath">オブジェクト名.</param>
	protected
	TComp
	findChildComponent<TComp>(Transform partsRoot, string objPath) where TComp : UnityEngine.Component
	{
		Transform partsObj = partsRoot.Find(objPath);
		TComp comp = null;
		if (partsObj != null)
		{
			comp = partsObj.GetComponent<TComp> ();
		}
		return comp;
	}

	/// <summary>
	/// UIパネル(ウィジットの集合体)の状態を変更する.
	/// </summary>
	/// <param name="value">固定値にするならtrue.</param>
	protected void UIPanelStatic(bool value)
	{
		// widgetsAreStatic lets NGUI treat the panel's widgets as not moving, so it has to be off
		// while the grid moves rows.
		this.listPanel.widgetsAreStatic = value;
	}

	/// <summary>
	/// UIパネル(ウィジットの集合体)の状態を再描画する.
	/// </summary>
	protected void refreshUIPanelStatic()
	{
		this.StartCoroutine (RepositionCoroutine ());
	}

	protected virtual void OnRepositionGrid()
	{
		this.gridRepositionFinish = true;
	}

	protected bool checkDateTime(MyDateTime startDate, MyDateTime endDate)
	{
		System.DateTime now = System.DateTime.UtcNow;
		// A missing bound widens the window: a null start counts as already started and a null end
		// as never ending. Both ends are inclusive and compared with UtcNow without any time-zone
		// conversion.
		System.DateTime minDate = startDate != null ? startDate.datetime : System.DateTime.MinValue;
		System.DateTime maxDate = endDate != null ? endDate.datetime : System.DateTime.MaxValue;
		return minDate <= now && now <= maxDate;
	}

	/// <summary>
	/// 共通初期化処理
	/// </summary>
	protected override void awakeControll()
	{
	}
	
	/// <summary>
	/// 共通処理
	/// </summary>
	protected override void updateControll()
	{

		switch (listStep) {
		case ScrollViewBase.Step.RequestList:
			// The request step runs once; from the next frame on, IsReady is polled.
			this.getListStart();
			listStep = ScrollViewBase.Step.WaitRequestList;
			break;
		
		case ScrollViewBase.Step.WaitRequestList:
			if (this.IsReady) {
				listStep = ScrollViewBase.Step.Init;
			}
			break;
		
		case ScrollViewBase.Step.Init:
			// createListItem runs before settingList, so subclass settings see the rows that were
			// just built.
			createListItem ();
			settingList();
			listStep = ScrollViewBase.Step.ListView;
			break;

		case ScrollViewBase.Step.ListReset:
			resettingList();
			listStep = ScrollViewBase.Step.ListView;
			break;
		
		case ScrollViewBase.Step.ListView:
			break;
		}
	}
	
	/// <summary>
	/// 共通破棄処理
	/// </summary>
	protected override void destroyControll()
	{
	}

	private void OnLoad_LayoutPrefab(VALVORIASendMessageTelegram arg)
	{
		if (arg == null || null == arg.gameObject) {
			return;
		}
		Transform root = arg.gameObject.transform;

		// initLayout runs before the scroll view is looked up, so scrollView and listPanel may not
		// be set yet when it runs.
		this.initLayout(root);
		
		// アイテムのリスト
		this.scrollView = this.findChildComponent<UIScrollView> (root, "scroll_view");
		if (this.scrollView != null)
		{
			Transform viewRoot = this.scrollView.transform;
			// RepositionCoroutine and UIPanelStatic read listPanel.
			this.listPanel = viewRoot.GetComponentInChildren<UIPanel> ();
			this.listOrigin = this.initListView (viewRoot);
			if (this.listOrigin != null) {
				// Each direct child of the list root becomes a template keyed by its name and is
				// deactivated, so templates never show as rows. A later child with the same name
				// replaces the earlier entry.
				for (int alLoop = 0, length = this.listOrigin.childCount; alLoop < length; ++alLoop) {
					viewRoot = this.listOrigin.GetChild(alLoop);
					this.objectDic[viewRoot.name] = viewRoot.gameObject;
					NGUITools.SetActive(viewRoot.gameObject, false);
				}
			}
		}
	}
	
	private void Attach_ImagePrefab(VALVORIASendMessageTelegram arg)
	{
		if (arg == null || null == arg.gameObject) {
			return;
		}
		this.imagePrefab = arg.gameObject;
	}
	
	private void Attach_Atlas(VALVORIASendMessageTelegram arg)
	{
		if (arg == null || null == arg.gameObject) {
			return;
		}
		// Atlases are keyed by object name, which is how subclasses find them through their atlas
		// name constant; a repeated name replaces the older atlas.
		this.atlasDic[arg.gameObject.name] = arg.gameObject.GetComponent<UIAtlas>();
	}
	
	/// <summary>
	/// ページ再構築コルーチン.
	/// </summary>
	private IEnumerator RepositionCoroutine()
	{
		// スクロールビューを操作状態から固定解除
		bool isStatic = this.listPanel.widgetsAreStatic;
		this.UIPanelStatic (false);
		
		// Each yield return 0 waits one frame; the grid is repositioned one frame after the panel
		// is unfrozen.
		yield return 0;
		this.uiReposition ();
		yield return 0;
		// Waits until OnRepositionGrid sets the flag that uiReposition cleared; until it is set,
		// the panel stays non-static.
		while (!this.gridRepositionFinish) {
			yield return 0;
		}

		yield return 0;
		this.UIPanelStatic (isStatic);

	}
	
}
