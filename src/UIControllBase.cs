/*
 * Base MonoBehaviour for UI screens. Unity's Awake, Start, Update and OnDestroy are forwarded to
 * the virtual awakeControll, startControll, updateControll and destroyControll. Before
 * awakeControll runs, Awake builds name-keyed dictionaries of every UIWidget and UIWidgetContainer
 * in the subtree, inactive ones included, so subclasses can use the getWidget lookups from
 * awakeControll onward. Helpers cover child lookup by path or name, reparenting that keeps the
 * local pose, and NGUI event and button setup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// UIコントローラーのベースクラス
/// </summary>
public class UIControllBase : MonoBehaviour
{
	/// <summary>
	/// UnityEngine.UI用ウィジェット
	/// </summary>
	protected UIWidget[] _widgetArr;
	/// <summary>
	/// ウィジェット(UnityEngine.UI用)
	/// アクセスは名前
	/// </summary>
	protected Dictionary<string, UIWidget> _widget;
	
	/// <summary>
	/// NGUI用ウィジェットコンテナ
	/// </summary>
	protected UIWidgetContainer[] _widgetContainerArr;
	/// <summary>
	/// ウィジェットコンテナ(NGUI用)
	/// アクセスは名前
	/// </summary>
	protected Dictionary<string, UIWidgetContainer> _widgetContainer;
	
	/// <summary>
	/// Empty hooks. Subclasses override only the ones they need.
	/// </summary>
	protected virtual void	awakeControll()
	{
		
	}
	
	protected virtual void	startControll()
	{
		
	}
	
	protected virtual void	updateControll()
	{
		
	}
	
	protected virtual void	destroyControll()
	{
		
	}
	
	/// <summary>
	/// ウィジェット取得(uGUI)
	/// </summary>
	/// <returns>ウィジェット</returns>
	/// <param name="name">名前</param>
	protected T	getWidget<T>(string name) where T : UIWidget
	{
		// Returns null when the name is absent or when the stored widget is not a T, since the as
		// cast yields null.
		T w = null;
		
		if(_widget.ContainsKey(name)){
			w = _widget[name] as T;
		}
		
		return w;
	}
	
	/// <summary>
	/// GameObject取得(uGUI)
	/// </summary>
	/// <returns>GameObject</returns>
	/// <param name="name">名前</param>
	protected Transform	getWidgetTransform<T>(string name) where T : UIWidget
	{
		T w = getWidget<T>(name);
		
		if(w != null){
			return w.gameObject.transform;
		}
		
		return null;
	}
	
	/// <summary>
	/// ウィジェット取得(NGUI)
	/// </summary>
	/// <returns>ウィジェット</returns>
	/// <param name="name">名前</param>
	protected T	getWidgetContainer<T>(string name) where T : UIWidgetContainer
	{
		T w = null;
		
		if(_widgetContainer.ContainsKey(name)){
			w = _widgetContainer[name] as T;
		}
		
		return w;
	}
	
	/// <summary>
	/// GameObject取得(NGUI)
	/// </summary>
	/// <returns>GameObject</returns>
	/// <param name="name">名前</param>
	protected Transform	getWidgetContainerTransform<T>(string name) where T : UIWidgetContainer
	{
		T w = getWidgetContainer<T>(name);
		
		if(w != null){
			return w.gameObject.transform;
		}
		
		return null;
	}
	
	/// <summary>
	/// The path is relative to this transform and may contain slashes. Returns null when the child
	/// is missing or carries no T.
	/// </summary>
	protected T	findObject<T>(string path) where T : Component
	{
		Transform t			= transform.Find(path);
		T retComponent = null;
		
		if(t != null){
			retComponent = t.gameObject.GetComponent<T>();
		}
		
		return retComponent;
	}

	/// <summary>
	/// オブジェクトを検索
	/// </summary>
	/// <returns>The monobehaviour.</returns>
	/// <param name="name">Name.</param>
	protected T		findMonoBehaviour<T>(string name) where T : MonoBehaviour
	{
		// Searches this object and its active descendants, and returns the first component with
		// that name in traversal order, or null.
		T[] controllArr = GetComponentsInChildren<T>();
		
		return Array.Find(controllArr, (obj) => {
			return obj.name == name;
		});
	}
	
	protected T		findMonoBehaviour<T>(GameObject gobj, string name) where T : MonoBehaviour
	{
		T[] controllArr = gobj.GetComponentsInChildren<T>();
		
		return Array.Find(controllArr, (obj) => {
			return obj.name == name;
		});
	}
	
	/// <summary>
	/// オブジェクトを検索
	/// </summary>
	/// <returns>The transform.</returns>
	/// <param name="name">Name.</param>
	protected Transform		findTransform(string name)
	{
		// Same search as findMonoBehaviour, applied to Transforms, so it returns the first active
		// object in the subtree with that name.
		Transform[] tList = GetComponentsInChildren<Transform>();
		return Array.Find(tList, (obj) => {
			return obj.name == name;
		});
	}
	
	
	/// <summary>
	/// ウィジットかウィジットコンテナのコンポーネントの必要な情報を抜き出す
	/// </summary>
	protected	void	initializeWidget()
	{
		// Passing true includes inactive widgets.
		_widgetArr = gameObject.GetComponentsInChildren<UIWidget>(true);
		
		// Requires the dictionary to exist already. InitializeObject creates it before calling
		// this.
		_widget.Clear();
		
		foreach (UIWidget w in _widgetArr) {
			
			// When names repeat, the first widget in traversal order wins.
			if (_widget.ContainsKey(w.name)) {
				continue;
			}
			_widget.Add(w.name, w);
		}
	}
	
	protected	void	initializeWidgetContainer()
	{
		_widgetContainerArr = gameObject.GetComponentsInChildren<UIWidgetContainer>(true);
		
		_widgetContainer.Clear();
		
		foreach (UIWidgetContainer w in _widgetContainerArr) {
			
			if (_widgetContainer.ContainsKey(w.name)) {
				continue;
			}
			_widgetContainer.Add(w.name, w);
		}
	}

	/// <summary>
	/// All Objectの処理
	/// 子供のコンポーネントを書かないかぎりは
	/// Awake中に呼ぶことをお薦めします
	/// </summary>
	protected virtual void	InitializeObject()
	{
		// Creates fresh dictionaries, so calling this again rebuilds the lookups from the current
		// subtree.
		_widget	= new Dictionary<string, UIWidget>();
		_widgetContainer	= new Dictionary<string, UIWidgetContainer>();
		initializeWidget();
		initializeWidgetContainer();
	}
	
	/// <summary>
	/// Assigning transform.parent keeps the world pose and adjusts the local values. This saves the
	/// local position, scale and rotation and restores them afterwards. Nothing happens if either
	/// object is null or destroyed.
	/// </summary>
	public static void	SetParent(GameObject gobj, GameObject parent)
	{
		if (parent && gobj) {
			Vector3 sv = gobj.transform.localPosition;
			Vector3 vs = gobj.transform.localScale;
			Quaternion qs = gobj.transform.localRotation;			
			gobj.transform.parent = parent.transform;
			gobj.transform.localPosition = sv;
			gobj.transform.localScale = vs;
			gobj.transform.localRotation = qs;
		}
	}
	
	public static void	SetParent(GameObject gobj, Transform parent)
	{
		if (parent && gobj) {
			Vector3 sv = gobj.transform.localPosition;
			Vector3 vs = gobj.transform.localScale;
			Quaternion qs = gobj.transform.localRotation;			
			gobj.transform.parent = parent;
			gobj.transform.localPosition = sv;
			gobj.transform.localScale = vs;
			gobj.transform.localRotation = qs;
		}
	}

	/// <summary>
	/// NGUI用イベント管理クラスを追加
	/// </summary>
	/// <returns>追加したNGUI用イベント管理クラス</returns>
	/// <param name="btn_gobj">Button G.</param>
	/// <param name="target">対象のMono.</param>
	/// <param name="methodName">メゾット名.</param>
	/// <param name="trigger">発動するイベント</param>
	protected UIEventTrigger AddEventTrigger(GameObject	btn_gobj, MonoBehaviour target, string methodName, string trigger = "onClick")
	{
		// The trigger defaults to onClick. CheckStartMenu passes onPress instead.
		return LPDNGUI.AddEventTrigger(btn_gobj, target, methodName, trigger);
	}
	
	/// <summary>
	/// イベント発動の可否のリセット
	/// </summary>
	/// <param name="btn_gobj">Button Game Object</param>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	protected void		SetButtonEnagle(GameObject btn_gobj, bool flag)
	{
		// Sets isEnabled to the opposite value first, so the final assignment is always a change
		// from !flag to flag.
		UIButton[] uibtn_list = btn_gobj.GetComponents<UIButton>();
		
		Array.ForEach(uibtn_list, (obj) => {
			obj.isEnabled = !flag;
			obj.isEnabled = flag;
		});
	}
	
	/// <summary>
	/// 現在表示しているスプライトに登録されたスプライトに置き換え
	/// </summary>
	/// <param name="sprite">Sprite</param>
	protected void		SetButtonSetting(UISprite sprite)
	{
		// Uses the container array filled by initializeWidgetContainer. Every UIButton whose
		// tweenTarget is this sprite's object gets the sprite's current name as its normal sprite.
		if (sprite == null) {
			return;
		}
		
		foreach (UIWidgetContainer obj in _widgetContainerArr) {
			if (obj is UIButton) {
				UIButton ub = obj as UIButton;
				if (ub.tweenTarget == sprite.gameObject) {
					ub.normalSprite = sprite.spriteName;
				}
			}
		}
	}

	// Use this for initialization
	void	Awake()
	{
		// InitializeObject must run first so that the dictionaries are ready inside awakeControll.
		InitializeObject();
		awakeControll();
	}
	
	// Use this for initialization
	void	Start ()
	{
		startControll();
	}
	
	// Update is called once per frame
	void	Update ()
	{
		updateControll();
	}
	
	void	OnDestroy()
	{
		destroyControll();
	}
}
