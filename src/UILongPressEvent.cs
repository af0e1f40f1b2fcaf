using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 長押し時のイベントを管理
/// UIの投げているイベントを拾って動かす
/// 長押ししている時間で判定をし、
/// 長押しするとOnClickのイベントは動かさず
/// onLongPressのイベントを動かす仕様になっています。
/// 
/// 設定方法
/// 
/// OnClickは設定しなおしてください。
/// this.gameObject.AddComponent<UILongPressEvent>().onClick.Add(new UnityEngine.EventDelegate(()=>{
///		// void でメゾットを作ってください
///		OnClick();
/// }));
/// this.gameObject.AddComponent<UILongPressEvent>().onLongPress.Add(new UnityEngine.EventDelegate("OnLongPress"));
/// </summary>
public class UILongPressEvent : MonoBehaviour
{
	/// <summary>
	/// 押されているかどうか
	/// </summary>
	bool	_pressed = false;
	
	/// <summary>
	/// 長押しされているかどうか
	/// </summary>
	bool	_longpressed = false;
	
	/// <summary>
	/// The _now press time.
	/// </summary>
	float	_nowPressTime = 0f;
	
	/// <summary>
	/// The _pre press time.
	/// </summary>
	float	_prePressTime = 0f;
	
	/// <summary>
	/// 長押し判定になるまでの時間
	/// </summary>
	float	_longPressTime = 0.35f;
	
	/// <summary>
	/// OnClickイベント 
	/// </summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();
	
	/// <summary>
	/// OnLongPressイベント
	/// </summary>
	public List<EventDelegate> onLongPress = new List<EventDelegate>();
	
	/// <summary>
	/// イベント実行中のカレントを保存するための格納先
	/// </summary>
	static public UILongPressEvent	current;
	
	// Use this for initialization
	void Awake ()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_pressed) {
			_nowPressTime += Time.deltaTime;
			// Fires only on the frame the elapsed time crosses the threshold. For example, 0.30
			// then 0.36 fires once, and holding longer does not fire again.
			if (_prePressTime < _longPressTime && _nowPressTime >= _longPressTime) {
				OnLongPress();
			}
			_prePressTime = _nowPressTime;
		}		
	}
	
	/// <summary>
	/// 絵が押されている間動く処理、離すと変数を解放
	/// </summary>
	/// <param name="pressed">Pressed.</param>
	void OnPress (bool pressed)
	{
		// Every handler checks and records its frame with UIEventTrigger, so a handler is skipped
		// when isOk rejects it for this frame.
		UIEventTrigger.Ngui_Event_Type	id = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnPress;
		if (!UIEventTrigger.isOk(id)) 
			return;
		
		_pressed = pressed;
		if (_pressed) {
			// A new press clears the long-press flag and both timers, so the next release can
			// count as a click again.
			_longpressed = false;
			_nowPressTime = 0f;
			_prePressTime = 0f;
		}
		UIEventTrigger.lastExecute[id] = Time.frameCount;
	}
	
	/// <summary>
	/// OnClick動作
	/// </summary>
	void OnClick ()
	{
		UIEventTrigger.Ngui_Event_Type	id = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnClick;
		if (!UIEventTrigger.isOk(id))
			return;
		
		// A release after a long press is not treated as a click.
		if (!_longpressed) {
			// current is set only while the delegates run, so callbacks can read which component
			// raised the event.
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
		UIEventTrigger.lastExecute[id] = Time.frameCount;
	}
	
	/// <summary>
	/// 長押し判定だったら長押しの動作
	/// 過去に出ている判定では長押しと判定され、遅れて解除を検出した場合、
	/// 長押しの判定扱いを解除モーションなどでしているため、解除処理を
	/// 除外して、切り替える。
	/// </summary>
	void OnLongPress ()
	{
		UIEventTrigger.Ngui_Event_Type	id = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnLongPress;
		if (!UIEventTrigger.isOk(id))
			return;
		
		current = this;
		_longpressed = true;
		EventDelegate.Execute(onLongPress);
		current = null;
		UIEventTrigger.lastExecute[id] = Time.frameCount;
	}
	
	/// <summary>
	/// 押されている状態で、ドラックが認識された場合
	/// 長押し判定を除外
	/// </summary>
	/// <param name="delta">Del.</param>
	void OnDrag (Vector2 delta)
	{   
		UIEventTrigger.Ngui_Event_Type	id = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnDrag;
		if (!UIEventTrigger.isOk(id))
			return;
		
		// Stops the timer, so a drag never becomes a long press; the long-press flag is left as it
		// is.
		_pressed = false;
		UIEventTrigger.lastExecute[id] = Time.frameCount;
	}
}
