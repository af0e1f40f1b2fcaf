/*
 * Card detail for the evolution screen: adds a commentary label filled from the CardExplaine table
 * by the card's index, then runs the base update for name, art, favorite button and new flag.
 */
using UnityEngine;
using static ChrDefine;

/// @brief 進化画面のカード詳細UI
public class EvolutionCardDetail : CardDetailBase
{
	UILabel description;
	UILabel commentary_text;


    protected override void awakeControll()
    {
        base.awakeControll();
		description = getWidget<UILabel>("description");
		commentary_text = getWidget<UILabel>("commentary_text");
    }
    protected override void startControll()
    {
        base.startControll();
    }
    protected override void updateControll()
    {
        base.updateControll();
    }
    protected override void destroyControll()
    {
        base.destroyControll();
    }

    protected override void UpdateParamView()
    {
        // Skipped when there is no card, no master data or no commentary label.
        if (monsterJoin != null && monsterJoin.mst != null && commentary_text != null)
        {
            commentary_text.text = ISettingGetter<LitJson.JsonData, CardExplaine>.table(monsterJoin.mst.index).massage; 
        }
        base.UpdateParamView();
    }
}
