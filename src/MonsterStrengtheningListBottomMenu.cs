/*
 * Holds the strengthening list's bottom bar: the OK button, the coin, selection-count and level
 * labels, and a base-monster icon. awakeControll finds each widget by name, and
 * MonsterStrengtheningList fills the labels and toggles the button through the public members.
 */
using UnityEngine;

/*==========================================================================================================
// モンスター強化リスト　ボトムメニュー
//========================================================================================================*/
public class MonsterStrengtheningListBottomMenu : UIControllBase
{
	public	UIButton	btn_ok;

	public	UILabel		coin_number;
	/// <summary>
	/// The coin label's colour at awake, restored whenever the price becomes affordable again.
	/// </summary>
	public	Color		coin_number_def_color;
	public	UILabel		select_number;
	public	UILabel		level_number;

    private UICardControll UI_parts_card;



	public void	SetView( bool flag )
	{
		NGUITools.SetActive( gameObject, flag );
	}
	
	public void	SetOkButtonEnable( bool flag )
	{
		if( btn_ok != null ) {
			SetButtonEnagle( btn_ok.gameObject, flag );
		}
	}

    public void SetBaseIcon( UICardControll ucc )
    {
        // If no icon widget was found this does nothing; a null card clears the monster but keeps
        // the last atlas.
        if ( UI_parts_card != null ) {
			if ( ucc != null ) {
				UI_parts_card.Atlas = ucc.Atlas;
				UI_parts_card.monsterJoin = ucc.monsterJoin;
			}
			else {
				UI_parts_card.monsterJoin = null;
			}
        }
    }
	
	
	
    protected override void awakeControll()
    {
		btn_ok = getWidgetContainer<UIButton>( "btn_ok" );

		coin_number = getWidget<UILabel>( "coin_number" );
		if( coin_number != null ) {
			coin_number_def_color = coin_number.color;
		}

		select_number = getWidget<UILabel>( "select_number" );
		level_number = getWidget<UILabel>( "level_number" );

        var obj = getWidgetContainer< UIButton >( "UI_parts_card" );

        if (obj != null) {
            // The icon gets its card control at runtime and is set to show the level.
            UI_parts_card = obj.gameObject.AddComponent<UICardControll>();
            UI_parts_card.LabelParam = UICardControll.LabelParamEnum.Level;
        }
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
