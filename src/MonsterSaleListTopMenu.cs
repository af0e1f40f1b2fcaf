/*
 * Sale list top menu: on awake, registers with the parent's MonsterSale, if present, and sets its
 * title.
 */
using UnityEngine;

public class MonsterSaleListTopMenu : TrnMonsterListTopMenuBase
{
	
	MonsterSale saleRoot;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void awakeControll()
	{
		base.awakeControll ();
		saleRoot = transform.parent.GetComponent<MonsterSale> ();
		
		if(saleRoot != null)
		{
			saleRoot.SetSaleListTopMenu( this );
		}

		// タイトル設定
		string[] texts	= Messages.get( LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.SaleListTitle" ).Split( ',' );
		if( texts != null )
		{
			// The title is the first comma-separated part of the message.
			SetTitle( texts[0] );
		}
	}
}
