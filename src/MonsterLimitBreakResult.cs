/*
 * Shows a card's stats after a limit break and sends the player back to the card list when OK is
 * pressed. The owner calls SetReceiver, then SetResultParam with the inventory id, which looks up
 * the owned card and fills the view, and then SetView(true), which shows the panel and plays the
 * limit-break sound. awakeControll must already have cached the labels, gauge and sprite that the
 * view methods write to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterLimitBreakResult : UIControllBase
{
    private UIButton ok_btn;
    private UILabel Label_name;
    private UILabel level_number;
    private UILabel skill_number;
    private UILabel HP_number;
    private UILabel attack_num;
    private UILabel recovery_number;
    private UILabel empirical_num;
    private UILabel next_empirical_num;
    private UISlider gauge;
    private UISprite card;
    private UISprite wall;

    private MonsterEvolution evolutionRoot;

    /// <summary>
    /// The return to the card list is sent by name, so the evolution root needs a method called
    /// GoToCardList; the accept sound plays even when no receiver was set.
    /// </summary>
    private void OnOkButton()
    {
        if (evolutionRoot != null)
        {
            evolutionRoot.SendMessage("GoToCardList");
        }
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
    }

    /// <summary>
    /// Nothing is written when the card or either of its data parts is missing, so the labels keep
    /// whatever they showed before.
    /// </summary>
    private void UpdateLimitBreakResultView(MonsterJoin combine_mj)
    {
        if (combine_mj == null)
        {
            return;
        }
        if (combine_mj.mst == null || combine_mj.trn == null)
        {
            return;
        }

        Label_name.text = combine_mj.mst.name;

        // The previous maximum level is computed from one fewer limit break than the current
        // count, which gives the before-and-after pair.
        int beforeLimitbreakCount = UtilityGame.CalcMaxLv(combine_mj.mst.index, (combine_mj.trn.limitbreakCount - 1));
        int afterLimitbreakCount = UtilityGame.CalcMaxLv(combine_mj.mst.index, combine_mj.trn.limitbreakCount);

        // NGUI color tags make the text white and the final maximum red; for level 40 with
        // maximums 50 and 55 it reads 40/50→40/55.
        level_number.text = string.Format("[ffffff]{0}/{1}→{2}/[ff0000]{3}", combine_mj.trn.level, beforeLimitbreakCount, combine_mj.trn.level, afterLimitbreakCount).ToString();

        SetExpView(combine_mj.mst.chara_rare, combine_mj.trn.level, afterLimitbreakCount, combine_mj.trn.exp);

        HP_number.text = UtilityGame.CalcHp(
            combine_mj.trn.level, 
            combine_mj.mst.chara_mini_hp, 
            combine_mj.mst.chara_max_hp1, 
            combine_mj.mst.chara_max_hp2, 
            combine_mj.mst.chara_rare,
            combine_mj.mst.chara_grow_type_id,
            combine_mj.trn.limitbreakCount).ToString();

        attack_num.text = UtilityGame.CalcAtk(
            combine_mj.trn.level, 
            combine_mj.mst.chara_mini_atk, 
            combine_mj.mst.chara_max_atk1, 
            combine_mj.mst.chara_max_atk2,
            combine_mj.mst.chara_rare,
            combine_mj.mst.chara_grow_type_id,
            combine_mj.trn.limitbreakCount).ToString();

        recovery_number.text = UtilityGame.CalcAp(
            combine_mj.trn.level, 
            combine_mj.mst.chara_mini_ap1, 
            combine_mj.mst.chara_max_ap1, 
            combine_mj.mst.chara_max_ap2, 
            combine_mj.mst.chara_rare,
            combine_mj.mst.chara_grow_type_id,
            combine_mj.trn.limitbreakCount).ToString(); 

        // A card with no active skill shows "--" in place of a skill level.
        if (combine_mj.mst.chara_sp_s_id != "so_skill_none")
        {
            skill_number.text = combine_mj.trn.skillLevel.ToString();
        }
        else
        {
            skill_number.text = "--";
        }
        // The master index is stored as text and must parse as an integer for the atlas lookup, or
        // int.Parse throws.
        SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(combine_mj.mst.index), card);

    }




    /// <summary>
    /// Shows the exp value as given, and fills the gauge with the share of the next level reached.
    /// For example, a currentExp of 30 against a next-level figure of 120 gives a gauge of 0.25 and
    /// shows 90 remaining. At or above maxLevel the gauge is full and the remainder shows "-".
    /// </summary>
    private void SetExpView(int rare , int level, int maxLevel,  int exp)
    {
        empirical_num.text = exp.ToString();

        if (level < maxLevel)
        {
            int totalNextLvExp = UtilityGame.CalcNextLvExp(rare,level);

            int currentExp = UtilityGame.CalcExpFromTotalExp(rare, exp);

            // A next-level figure of zero would make the division meaningless, so the gauge is set
            // to empty instead.
            if (totalNextLvExp == 0)
            {
                gauge.value = 0.0f;
            }
            else
            {
                gauge.value = (float)currentExp / (float)totalNextLvExp;
            }
            next_empirical_num.text = (totalNextLvExp - currentExp).ToString();
        }
        else
        {
            gauge.value = 1.0f;
            next_empirical_num.text = "-";
        }
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);

        if (flag == true)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_genkai_up", null);
        }
    }

    public void SetReceiver(MonsterEvolution root)
    {
        evolutionRoot = root;
    }
    
    /// <summary>
    /// Single throws when no owned card, or more than one, has this inventory id; only entries with
    /// an owned record are searched.
    /// </summary>
    public void SetResultParam(int userInventoryId)
    {
        IEnumerable<MonsterJoin> joinAll = MonsterManager.JoinOfHaving();
        IEnumerable<MonsterJoin> joinToTrn = joinAll.Where((c)=> c.trn != null);
        
        MonsterJoin combine_mj = joinToTrn.Single((c)=> c.trn.userInventoryId == userInventoryId);
        if(combine_mj != null && combine_mj.mst != null) {
            UtilityGame.setCardBG(gameObject, combine_mj.mst.chara_rare, combine_mj.mst.chara_element, combine_mj.mst.card_type, combine_mj.trn != null ? combine_mj.trn.limitbreakCount : 0);
        }
        UpdateLimitBreakResultView(combine_mj);
    }
    
    protected override void awakeControll()
    {
        ok_btn = getWidgetContainer<UIButton>("ok_btn");
        if (ok_btn != null)
        {
            AddEventTrigger(ok_btn.gameObject, this, "OnOkButton");
        }

        Label_name = getWidget<UILabel>("name");          
        level_number = getWidget<UILabel>("level_number");
        skill_number = getWidget<UILabel>("skill_number");
        HP_number = getWidget<UILabel>("HP_number");
        attack_num = getWidget<UILabel>("attack_num");
        recovery_number = getWidget<UILabel>("recovery_number");
        empirical_num = getWidget<UILabel>("empirical_num");
        next_empirical_num = getWidget<UILabel>("next_empirical_num");
        gauge = getWidgetContainer<UISlider>("gauge");
        card = getWidget<UISprite>("card");
        wall = getWidget<UISprite>("wall");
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
