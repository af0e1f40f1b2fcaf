/*
 * Card widget for ranking-reward lists that passes taps and long presses on to a GameObject chosen
 * by the caller. awakeControll collects this object's UIButton components and registers
 * OnCardClick and OnCardLongPress as triggers. Those handlers send the method names stored by
 * SetButtonMethod, with this component as the argument, and do nothing until a target and a name
 * are set.
 */
using UnityEngine;
using System;

/// <summary>
/// ランキング報酬用カードコントローラー.
/// </summary>
public class UICardControllRanking : UIControllBase
{
	/// <summary>
	/// 表示モード
	/// </summary>
	public enum ViewMode
	{
		Normal,		//! 通常
		Library,	//! 図鑑
	}

	/// <summary>
	/// 数値表示モード
	/// </summary>
	public enum LabelParamEnum
	{
		Attribute = 0,		//! 属性
		Level,				//! レベル
		HP,					//! HP
		Attack,				//! 攻撃力
		FriendPower,		//! 友情攻撃
		Rare,				//! レア度
		Price,				//! 売却価格
		CreateDate,			//! 入手日時
		CardNo,				//! カードNo
		Item,				//! アイテム
	}

	/* use param ------------------------------------- */

	private ViewMode _viewmode; //! 表示モード
	
	private MonsterJoin _monsterJoin; //! モンスターデータ
	private MstMonster _mstMonster;  //! モンスターマスターデータ
	private TrnMonster _trnMonster;  //! 所有モンスター

	private UIButton[] buttons;

	/// <summary>
	/// Holds the last value given to SetButtonEnable; it stays unchanged when no buttons were
	/// collected.
	/// </summary>
	public bool _isSelect;

	private GameObject buttonTarget;
	private string     clickMethod;
	private string     longpressMethod;

	/* property -------------------------------------- */
	public MonsterJoin monsterJoin
	{
		get { return _monsterJoin; }
		set
		{
			_monsterJoin = value;
		}
	}

	/* public method --------------------------------- */

	public void SetVisible( bool visible )
	{
		// Only each widget's enabled flag changes; the GameObject stays active.
		Array.ForEach( _widgetArr, (obj) => obj.enabled = visible );
	}

	public void SetButtonEnable( bool flag )
	{
		// buttons is null before awakeControll runs, so earlier calls are ignored.
		if( buttons != null ) 
		{
			Array.ForEach( buttons, (obj) => { obj.isEnabled = !flag; obj.isEnabled = flag; } );
			_isSelect = flag;
		}
	}
	
	
	/// <summary>
	/// Passing null or an empty name turns off that gesture.
	/// </summary>
	public void SetButtonMethod( GameObject target , string clickmethod , string longpressmethod )
	{
		buttonTarget    = target;
		clickMethod     = clickmethod;
		longpressMethod = longpressmethod;
	}

	
	public void SetViewMode( ViewMode mode )
	{
		this._viewmode = mode;
		
		//!-- データセット
		this.monsterJoin = monsterJoin;
	}

	/// <summary>
	/// カードクリック時
	/// </summary>
	private void OnCardClick()
	{
		if( buttonTarget != null && !string.IsNullOrEmpty( clickMethod ) )
		{
			// The receiver gets this controller, so it can read monsterJoin from the card that was
			// tapped.
			buttonTarget.SendMessage( clickMethod , this );
		}
	}

	private void OnCardLongPress()
	{
		if( buttonTarget != null && !string.IsNullOrEmpty( longpressMethod ) )
		{
			buttonTarget.SendMessage( longpressMethod , this );
		}
	}
	
	
	/* override -------------------------------------- */
	protected override void awakeControll()
	{
		// GetComponents searches only this GameObject, not its children.
		buttons = GetComponents<UIButton>();

		AddEventTrigger( gameObject , this , "OnCardClick" , "onClick" );

		AddEventTrigger ( gameObject , this , "OnCardLongPress" , "onLongPress" );
	}
	
	protected override void startControll()
	{

	}
	
	protected override void updateControll()
	{

	}
	
	protected override void destroyControll()
	{
		
	}
}
