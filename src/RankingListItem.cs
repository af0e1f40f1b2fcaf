/*
 * Ranking screen list part whose four UIControllBase lifecycle overrides are all empty.
 */
using UnityEngine;

///<summary>
///　ランキング画面リストパーツ
///</summary>

public class RankingListItem : UIControllBase
{
	protected override void awakeControll()
	{		
	}
	protected override void startControll()
	{
	}

	protected override void updateControll( )
	{
	}

	protected override void destroyControll()
	{
	}
}
