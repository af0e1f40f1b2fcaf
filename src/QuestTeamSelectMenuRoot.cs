/*
 * Holds prefab references delivered by message handlers and opens a detail view for a unit whose
 * master card type counts as normal. Here SetDetailView is virtual and empty, so normalCardDetail
 * has to be set elsewhere before SelectUnitDetail assigns to it.
 */
using System;
using UnityEngine;

public class QuestTeamSelectMenuRoot : UIControllBase
{
	public enum DetailMode
	{
		Normal
	}

	protected NormalCardDetail normalCardDetail;

	protected CardUpWindow cardUpWindow;

	protected UnityEngine.Object prefabNormalCardDetail;

	protected UnityEngine.Object prefabCardUp;

	protected virtual void SetDetailView(DetailMode mode)
	{
	}

	public void SelectUnitDetail(MonsterJoin mj)
	{
		// Nothing happens for a null unit, missing master data, or a card type that isn't normal.
		if (mj != null && mj.mst != null && UtilityGame.IsCardTypeNormal(mj.mst.card_type))
		{
			SetDetailView(DetailMode.Normal);
			normalCardDetail.monsterJoin = mj;
		}
	}

	private void Attach_NormalCardDetailPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabNormalCardDetail = arg.gameObject;
	}

	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCardUp = arg.gameObject;
	}
}
