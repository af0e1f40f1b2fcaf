/*
 * Base for screens that open a detail view for a chosen monster. SelectUnitDetail accepts only
 * normal card types, asks the subclass to switch views, and then gives the MonsterJoin to
 * normalCardDetail. The Attach_ handlers store prefab references taken from the telegrams they
 * receive.
 */
using System;

//ノーマルのカードのみ簡易表示する
public class CmnDetailBase : UIControllBase
{
    public enum DetailMode
    {
        Normal,
    }

//prefab化するカード等	
    protected NormalCardDetail normalCardDetail;
    protected CardUpWindow cardUpWindow;

    protected UnityEngine.Object prefabCard;
    protected UnityEngine.Object prefabCardSelect;
    protected UnityEngine.Object prefabNormalCardDetail;
    protected UnityEngine.Object prefabCardUp;

    //詳細画面切り替えのメソッドを作る。
    protected virtual void SetDetailView(DetailMode mode)
    {
    }

    //モンスターを選択したときに詳細に移る
    public void SelectUnitDetail(MonsterJoin mj)
    {
        if (mj != null && mj.mst != null && UtilityGame.IsCardTypeNormal(mj.mst.card_type)) {

            // normalCardDetail is not assigned in this class, so it must be set by the time
            // SetDetailView returns.
            SetDetailView(DetailMode.Normal);
            normalCardDetail.monsterJoin = mj;

        }
    }

	private void Attach_NormalCardDetailPrefab(VALVORIASendMessageTelegram arg) {
		prefabNormalCardDetail = arg.gameObject;
	}

	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg) {
		prefabCardUp = arg.gameObject;
	}

	private void Attach_CardSelectPrefab(VALVORIASendMessageTelegram arg) {
		prefabCardSelect = arg.gameObject;
	}

	private void Attach_CardPrefab(VALVORIASendMessageTelegram arg) {
		prefabCard = arg.gameObject;
	}
}
