/*
 * Sets up the strengthening list's title bar on awake: registers itself with the
 * MonsterStrengthening on its parent, if any, and takes the title from a localized message.
 */
using System;
using UnityEngine;

/*==========================================================================================================
// モンスター強化リスト　トップメニュー
//========================================================================================================*/
public class MonsterStrengtheningListTopMenu : TrnMonsterListTopMenuBase
{
	private MonsterStrengthening strengtheningRoot = null;

	protected override void awakeControll()
	{
		base.awakeControll();

		strengtheningRoot = transform.parent.GetComponent<MonsterStrengthening>();
		if (strengtheningRoot != null)
		{
			strengtheningRoot.SetStrengtheningListTopMenu(this);
		}

		// The message is comma-separated, and only its first part is used as the title.
		string[]	messages = Messages.get( LocationEntityBase< global::Lobby_Monster>.getInstance().transform, "Monster.StrengtheningListTitle" ).Split( new char[]{ ',' } );
		if( messages != null ) {
			SetTitle( messages[0] );
		}
	}
}
