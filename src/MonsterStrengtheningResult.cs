/*
 * Shows the result of combining onto a base monster and animates its gains. SetResultParam finds
 * the base monster among the owned ones, works out its max level before and after, and starts a
 * step machine at Init. SetStep runs each step's entry work (labels, sounds, overlay animations),
 * and updateControll advances the steps each frame, mostly on timers and on the exp gauge. The OK
 * button first skips to the final values, and a later press sends a message to whichever receiver
 * was registered. Widgets must be bound in awakeControll and overlays built by CreateMessageObject
 * before SetResultParam is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MonsterStrengtheningResult : UIControllBase
{
	/// <summary>
	/// Steps run in roughly this order: Init, Success, PlayStart, then AddExperience and LevelUp
	/// alternating, then LevelUpWait and SkillUp when a skill level was gained, then PlayEnd. Entry
	/// work is in SetStep and the exit conditions are in updateControll.
	/// </summary>
	public enum ResultStep : int
	{
		Init = 0,
		Success,
		PlayStart,
		AddExperience,
		LevelUp,
		LevelUpWait,
		SkillUp,
		PlayEnd
	}

	// 限界突破の場合の限界レベルの表記変更用
	public enum rebirth_sprite : int
	{
		icon_rebirth_on,			// 0
		icon_rebirth_off,			// 1
	}

	/// <summary>
	/// Current step. It is written by SetStep, and directly by OnOkButton when limitBreak is set.
	/// </summary>
	ResultStep resultStep;

	// Widget containers
	UIButton	ok_btn;
	UILabel Label_name;
	UILabel level_number;
	UILabel skill_number;
	UILabel HP_number;

	UILabel attack_num;
	UILabel recovery_number;
	UILabel empirical_num;
	UILabel next_empirical_num;
	UISlider gauge;
	UISprite	card;

	UISprite	wall;

	// Sender
	MonsterStrengthening strengtheningRoot;
	GachaResult gachaRoot;
	protected QuestResultDialogController questResultRoot;

	// Message objects
	MonsterStrengtheningLevelUp ctrlLevelUp;
	MonsterStrengtheningSucces ctrlGreat;
	MonsterStrengtheningSucces ctrlSuccess;
	MonsterStrengtheningLevelUp ctrlSkillName;
	MonsterStrengtheningLevelUp ctrlLevelUpObject;
	MonsterStrengtheningLevelUp ctrlSkillUpObject;
	Rebirth	 ctrlRebirth;
	
	CombineInventoryResult combine_result;
	MonsterJoin combine_mj;
	/// <summary>
	/// Both are set in SetResultParam from the limitbreak count before and after the combine, so
	/// the level label can show a change of cap.
	/// </summary>
	int old_maxLevel, new_maxLevel;

	/// <summary>
	/// Animation cursor. play_level starts at the old level and is raised one per LevelUp step.
	/// play_gauge is the fill fraction (0 to 1) within the current level.
	/// </summary>
	int play_level, play_exp;
	float play_gauge;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetReceiver(MonsterStrengthening root){
		strengtheningRoot = root;
	}

	public void SetReceiverGacha(GachaResult root){
		gachaRoot = root;
	}
	
	/// <summary>
	/// Each prefab is instantiated as a child, given its controller component and hidden. The first
	/// four prefabs are required, because SetStep uses their controllers without checks. The last
	/// three may be null, and later code tests them before use.
	/// </summary>
	public void CreateMessageObject(UnityEngine.Object prefabLevelUp, UnityEngine.Object prefabGreat, UnityEngine.Object prefabSuccess, UnityEngine.Object prefabRebirth, UnityEngine.Object prefabSkillName, UnityEngine.Object prefabLevelUpObject, UnityEngine.Object prefabSkillUpObject){
		{
			GameObject obj = Instantiate(prefabLevelUp) as GameObject;
			SetParent(obj, this.transform);
			ctrlLevelUp = obj.AddComponent<MonsterStrengtheningLevelUp>();
			ctrlLevelUp.SetView(false);
		}

		{
			GameObject obj = Instantiate(prefabGreat) as GameObject;
			SetParent(obj, this.transform);
			ctrlGreat = obj.AddComponent<MonsterStrengtheningSucces>();
			ctrlGreat.SetView(false);
		}

		{
			GameObject obj = Instantiate(prefabSuccess) as GameObject;
			SetParent(obj, this.transform);
			ctrlSuccess = obj.AddComponent<MonsterStrengtheningSucces>();
			ctrlSuccess.SetView(false);
		}

		{
			GameObject obj = Instantiate(prefabRebirth) as GameObject;
			SetParent(obj, this.transform);
			ctrlRebirth = obj.AddComponent<Rebirth>();
			ctrlRebirth.SetView(false);
		}
		
		if (prefabSkillName != null) {
			GameObject obj = Instantiate(prefabSkillName) as GameObject;
			SetParent(obj, this.transform);
			ctrlSkillName = obj.AddComponent<MonsterStrengtheningLevelUp>();
			ctrlSkillName.SetView(false);
		}

		if (prefabLevelUpObject != null) {
			GameObject obj = Instantiate(prefabLevelUpObject) as GameObject;
			SetParent(obj, this.transform);
			ctrlLevelUpObject = obj.AddComponent<MonsterStrengtheningLevelUp>();
			ctrlLevelUpObject.SetView(false);
		}

		if (prefabSkillUpObject != null) {
			GameObject obj = Instantiate(prefabSkillUpObject) as GameObject;
			SetParent(obj, this.transform);
			ctrlSkillUpObject = obj.AddComponent<MonsterStrengtheningLevelUp>();
			ctrlSkillUpObject.SetView(false);
		}

	}

	/// <summary>
	/// An entry with no trn never matches, so entries missing transaction data cannot be picked as
	/// the base.
	/// </summary>
	bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id)                   
	{
		return mj == null || mj.trn == null ? false : mj.trn.userInventoryId == user_inventory_id;
	}             
	
	public void SetResultParam(CombineInventoryResult result)
	{
		if (result == null){
			return;
		}
		
		combine_result = result;

		// Single throws if no owned monster, or more than one, has result.base_id as its inventory
		// id, so the id must match exactly one.
		MonsterJoin[] joins = MonsterManager.JoinOfHaving(null, null, true).ToArray();

		// combine
		combine_mj = joins.Single((MonsterJoin c) => CheckUserInventoryId(c, result.base_id) );

		// The old max level comes from the limitbreakCount before fusion and the new one from the
		// current count, so the level label shows any max change here.
		old_maxLevel = UtilityGame.CalcMaxLv(combine_mj.mst.index, combine_result.old_limitbreakCount);
		// A missing trn counts as limitbreak count 0.
		new_maxLevel = UtilityGame.CalcMaxLv(combine_mj.mst.index, combine_mj.trn != null ? combine_mj.trn.limitbreakCount : 0);

		// This must come after combine_mj and both max levels are set, because the Init step reads
		// them.
		SetStep(ResultStep.Init);
	}
	
	/// <summary>
	/// Cleared on Init and set by UpdateLimitBreakResultView. While it is true, the next OK press
	/// goes straight to navigation.
	/// </summary>
	bool limitBreak  = false;
	
	/// <summary>
	/// A press during the animation stops sounds and jumps to PlayEnd so the final numbers appear.
	/// A press at PlayEnd leaves the screen.
	/// </summary>
	void OnOkButton() 
	{
		if(limitBreak)
			resultStep = ResultStep.PlayEnd;
		
		switch(resultStep){
		case ResultStep.PlayEnd:
			{
				SystemBase<AudioManager2>.Instance.StopVoice();
				SystemBase<AudioManager2>.Instance.StopSELoop();
				bool DataFlg = true;
				if(combine_mj != null && combine_mj.mst != null && combine_mj.trn != null){
					bool LevelFlg = false;
					bool RebirthFlg = false;
					
					// DataFlg turns false when the monster is at the max level for its current
					// limitbreak count and that count has reached chara_limit_break, or when its
					// data is missing. For example, level 50 with a cap of 50 and count 4 of 4
					// leads to the card list instead of the material list.
					LevelFlg = combine_mj.trn.level >= UtilityGame.CalcMaxLv(combine_mj.mst.index, combine_mj.trn.limitbreakCount);
					RebirthFlg = combine_mj.trn.limitbreakCount >= combine_mj.mst.chara_limit_break;
					if(LevelFlg && RebirthFlg){
						DataFlg = false;
					}
				}else{
					DataFlg = false;
				}
				// Only the first non-null receiver is told, checked in the order gacha,
				// strengthening, quest result. SendMessage calls the named method on that
				// receiver's GameObject.
				if (gachaRoot != null){
					gachaRoot.SendMessage("GoToNextCombine");
				} else if (strengtheningRoot != null){
					if(DataFlg){
						strengtheningRoot.SendMessage("GoToMaterialList");
					}else{
						strengtheningRoot.SendMessage("GoToCardList");
					}
				} else if (questResultRoot != null){
					questResultRoot.SendMessage("GoToNextItem");
				}
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				break;
			}
			
		default:
			{
				SystemBase<AudioManager2>.Instance.Stop(AudioManager2.eKind.SE, 10.0f);
				SystemBase<AudioManager2>.Instance.StopVoice();
				SystemBase<AudioManager2>.Instance.StopSELoop();
				SetStep(ResultStep.PlayEnd);
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				break;
			}
		}
	}

	/// <summary>
	/// Resetting elapsed makes every timer in updateControll count from entry into the step. Some
	/// cases call SetStep again, so one call can pass through several steps.
	/// </summary>
	void SetStep(ResultStep step)
	{
		resultStep = step;
		elapsed = 0.0f;
		
		switch(resultStep){
		case ResultStep.Init:
		{
				// hide all
				this.limitBreak = false;
				// state update
				if(combine_mj != null && combine_mj.mst != null)
				{
					UtilityGame.setCardBG(gameObject, combine_mj.mst.chara_rare,  combine_mj.mst.chara_element, combine_mj.mst.card_type, combine_mj.trn != null ? combine_mj.trn.limitbreakCount : 0 );
				}
				// Old level and old max go on both sides, so no arrows appear yet. The load flag
				// makes this the only call that sets up the card atlas.
				UpdateResultView(combine_result.old_level, combine_result.old_level, old_maxLevel, old_maxLevel, true);
				SetExpView(combine_result.old_level, new_maxLevel, combine_result.old_exp);
				
				//hide
				ctrlLevelUp.SetView(false);
				ctrlGreat.SetView(false);
				ctrlSuccess.SetView(false);
				ctrlRebirth.SetView(false);
				if(ctrlSkillName){
					ctrlSkillName.SetView(false);
				}
				if(ctrlLevelUpObject){
					ctrlLevelUpObject.SetView(false);
				}
				if(ctrlSkillUpObject){
					ctrlSkillUpObject.SetView(false);
				}
			break;
		}
		case ResultStep.Success:
		{
				// A success value of 1 plays the normal overlay and 2 plays the great overlay. Any
				// other value jumps straight to PlayStart. Because code runs on after this switch,
				// the skill name overlay still plays in that case.
				switch(combine_result.success){
				default:
					// skip
					SystemBase<AudioManager2>.Instance.ReqSE("se_syntesis_end",null);
					SetStep(ResultStep.PlayStart);
					break;
				case 1:
					SystemBase<AudioManager2>.Instance.ReqSE("se_syn_up",null);
					ctrlSuccess.Play(2.0f);
					break;
				case 2:
					SystemBase<AudioManager2>.Instance.ReqSE("se_syn_up",null);
					ctrlGreat.Play(2.0f);
					break;
				}
			
				if(ctrlSkillName){
					ctrlSkillName.Play(0.5f, 1.0f);
				}
			break;
		}
		case ResultStep.PlayStart:
		{
			// level
			play_level = combine_result.old_level;
			
			// exp
			play_exp = combine_result.old_exp;
			
			// gauge
			play_gauge = gauge.value;
	
			UpdateResultView(combine_result.old_level, play_level, old_maxLevel, new_maxLevel);
			// Resetting the move time makes AddExperience fill from mNowExp again.
			this.mGaugeMoveTime = 0.0f;
			break;
		}
		case ResultStep.LevelUp:
		{
			// Once play_level passes the final trn.level, there is no real level-up left. For
			// example, going from old level 5 to final level 7 shows two level-ups, and the third
			// LevelUp step (8 > 7) ends the animation. The next step is PlayEnd, or LevelUpWait
			// when a skill level was gained.
			play_level++;
			if(combine_mj.trn.level < play_level){
				if(combine_result.skillLevelUp == 0){
					SetStep(ResultStep.PlayEnd);
				}else{
					SetStep(ResultStep.LevelUpWait);
				}
			}else{
				SystemBase<AudioManager2>.Instance.ReqSE("se_level_up",null);
				play_gauge = 0.0f;
				this.mGaugeMoveTime = 0.0f;
				mNowExp = 0;
				// The gauge restarts at zero for the new level. The fill target becomes
				// CalcNowLvTotalExp for the level after play_level.
				mNextLvExp = UtilityGame.CalcNowLvTotalExp(combine_mj.mst.chara_rare, play_level+1);
	
				UpdateResultView(combine_result.old_level, play_level, old_maxLevel, new_maxLevel);
	
				// Shows the level just finished as a full bar. The returned exp becomes the
				// cursor's exp.
				play_exp = UpdateExpView(play_level-1, new_maxLevel, 1.0f);
	
				ctrlLevelUp.Play(0.4f, 0.8f);
			}
			break;
		}
		case ResultStep.LevelUpWait:
		{
			break;
		}
		case ResultStep.SkillUp:
		{
			if(ctrlSkillUpObject){
				SystemBase<AudioManager2>.Instance.ReqSE("se_level_up",null);
				ctrlSkillUpObject.Play(0.4f, 0.8f);
			}
			break;
		}
		case ResultStep.PlayEnd:
		{
			// Draws the final level and exp from trn, replacing whatever partial state the
			// animation or a skip left behind.
			UpdateResultView(combine_result.old_level, combine_mj.trn.level, old_maxLevel, new_maxLevel);
			SetExpView(combine_mj.trn.level, new_maxLevel, combine_mj.trn.exp);
			break;
		}
		default:
		{
			break;
		}
		}
	}

	int Convert_level = 0;
	/// <summary>
	/// Texts use NGUI color tags, white for old values and red for changed ones. For old 5/50 and
	/// new 7/50 the level label becomes "[ffffff]5/50→[ff0000]7[ffffff]/50". With no change it is
	/// the plain "5/50".
	/// </summary>
	void UpdateResultView(int old_level, int new_level, int old_max, int new_max, bool load = false)
	{
		if (combine_mj == null){
			return;
		}
		
		// name
		Label_name.text = combine_mj.mst.name;

		// Convert_level ends as new_level and is the level UpdateLimitBreakResultView uses for
		// both sides.
		Convert_level = 0;
		
		// level
		if(old_level != new_level || old_max != new_max){
			string num_level = string.Format("[ffffff]{0}/{1}→", old_level, old_max);
			
			if(old_level != new_level){
				num_level += string.Format("[ff0000]{0}[ffffff]/", new_level);
			}else{
				num_level += string.Format("{0}/", new_level);
			}
			
			if(old_max != new_max){
				num_level += string.Format("[ff0000]{0}", new_max);
			}else{
				num_level += string.Format("{0}", new_max);
			}
			
			level_number.text = num_level;
		}else{
			level_number.text = string.Format("{0}/{1}", old_level, old_max);
		}


		// hit point
		if(old_level != new_level){
			int old_hp = UtilityGame.CalcHp(old_level, combine_mj.mst.chara_mini_hp, combine_mj.mst.chara_max_hp1, combine_mj.mst.chara_max_hp2, 
				                            combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
			int new_hp = UtilityGame.CalcHp(new_level, combine_mj.mst.chara_mini_hp, combine_mj.mst.chara_max_hp1, combine_mj.mst.chara_max_hp2,
				                            combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
			HP_number.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]",old_hp, new_hp);

			// attack
			int old_atk = UtilityGame.CalcAtk(old_level, combine_mj.mst.chara_mini_atk, combine_mj.mst.chara_max_atk1, combine_mj.mst.chara_max_atk2,
				                              combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
			int new_atk = UtilityGame.CalcAtk(new_level, combine_mj.mst.chara_mini_atk, combine_mj.mst.chara_max_atk1, combine_mj.mst.chara_max_atk2,
				                                combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
			attack_num.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]", old_atk, new_atk);
			
			// 回復量
			recovery_number.text = UtilityGame.CalcAp(new_level, combine_mj.mst.chara_mini_ap1, combine_mj.mst.chara_max_ap1, combine_mj.mst.chara_max_ap2,
				                                    combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount).ToString();
			
		}else{
			HP_number.text = UtilityGame.CalcHp(old_level, combine_mj.mst.chara_mini_hp, combine_mj.mst.chara_max_hp1, combine_mj.mst.chara_max_hp2,
				                                combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount).ToString();
			attack_num.text = UtilityGame.CalcAtk(old_level, combine_mj.mst.chara_mini_atk, combine_mj.mst.chara_max_atk1, combine_mj.mst.chara_max_atk2,
				                                  combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount).ToString();
			
			recovery_number.text = UtilityGame.CalcAp(old_level, combine_mj.mst.chara_mini_ap1, combine_mj.mst.chara_max_ap1, combine_mj.mst.chara_max_ap2,
				                                      combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount).ToString();
			
		}
		

		//skill
		if(combine_mj.trn.skillId != "so_skill_none"){
			// skilllevel is a string and int.Parse throws on text that is not a number. The arrow
			// appears only when skillLevelUp is positive, and a monster whose skillId is
			// "so_skill_none" shows "--".
			int old_skilllevel = int.Parse(combine_result.skilllevel);
			int skilllevelup = combine_result.skillLevelUp;
			int new_skilllevel = skilllevelup + old_skilllevel;
			if(new_skilllevel > old_skilllevel)	{
				skill_number.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]",old_skilllevel, new_skilllevel);
			}else{
				skill_number.text = old_skilllevel.ToString();
			}
		}else{
			skill_number.text = "--";
		}
		Convert_level = new_level;
		// resources
		if(load){

			// change
			SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(combine_mj.mst.index), card, null, false);
		}
	}

	/// <summary>
	/// Both sides use the level from the last UpdateResultView call, with the old and current
	/// limitbreak counts. Only the limit-break gain is shown, marked in yellow. Setting limitBreak
	/// lets the next OK press navigate at once.
	/// </summary>
	void UpdateLimitBreakResultView(int old_level, int new_level, int old_max, int new_max)
	{
		if (combine_mj == null){
			return;
		}
		
		Label_name.text = combine_mj.mst.name;

		// hit point
		int old_hp = UtilityGame.CalcHp(Convert_level, combine_mj.mst.chara_mini_hp, combine_mj.mst.chara_max_hp1, combine_mj.mst.chara_max_hp2, combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
		int new_hp = UtilityGame.CalcHp(Convert_level, combine_mj.mst.chara_mini_hp, combine_mj.mst.chara_max_hp1, combine_mj.mst.chara_max_hp2, combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_mj.trn.limitbreakCount);
		HP_number.text = string.Format("[ffffff]{0}→[ffff00]{1}[-]",old_hp, new_hp);
		
		// attack
		int old_atk = UtilityGame.CalcAtk(Convert_level, combine_mj.mst.chara_mini_atk, combine_mj.mst.chara_max_atk1, combine_mj.mst.chara_max_atk2, combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_result.old_limitbreakCount);
		int new_atk = UtilityGame.CalcAtk(Convert_level, combine_mj.mst.chara_mini_atk, combine_mj.mst.chara_max_atk1, combine_mj.mst.chara_max_atk2, combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_mj.trn.limitbreakCount);
		attack_num.text = string.Format("[ffffff]{0}→[ffff00]{1}[-]", old_atk, new_atk);
		
		// heal
		recovery_number.text = UtilityGame.CalcAp(Convert_level, combine_mj.mst.chara_mini_ap1, combine_mj.mst.chara_max_ap1, combine_mj.mst.chara_max_ap2, combine_mj.mst.chara_rare, combine_mj.mst.chara_grow_type_id, combine_mj.trn.limitbreakCount).ToString();
		
		// resources
		SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(combine_mj.mst.index), card, null, false);
		this.limitBreak = true;
	}

	/// <summary>
	/// The gauge fraction is turned into total exp between this level's start and the next level's.
	/// For example, totals of 1000 and 1500 at 0.4 give 1200. If the real exp is at or below that,
	/// such as 1100, it is shown instead and the bar is recomputed from it. The remaining label is
	/// n reduced in step with the gauge: n=500 at 0.4 gives 300. At or above the max level the bar
	/// is full and the remaining label shows "-".
	/// </summary>
	private int UpdateExpView(int level, int maxLevel, float gauge_value)
	{
		if (combine_result == null || combine_mj == null){
			return 0;
		}
		int exp = 0; 

		if(level < maxLevel){
			gauge_value = Mathf.Clamp01(gauge_value);
			int nowTotalExp = UtilityGame.CalcNowLvTotalExp(combine_mj.mst.chara_rare, level);
			int nextTotalExp = UtilityGame.CalcNowLvTotalExp(combine_mj.mst.chara_rare, level+1);

			exp = (int)Mathf.Lerp(nowTotalExp, nextTotalExp, gauge_value);
			if(combine_mj.trn.exp <= exp){
				exp = combine_mj.trn.exp;
				empirical_num.text = exp.ToString();
				int n = UtilityGame.CalcNextLvExp(combine_mj.mst.chara_rare,level);
				int e = UtilityGame.CalcExpFromTotalExp(combine_mj.mst.chara_rare, exp);
				gauge.value = (float)e / n;
				int g = (int)Mathf.Lerp(n, 0, gauge_value);
				next_empirical_num.text = g.ToString();
			}else{
				empirical_num.text = exp.ToString();
				int n = UtilityGame.CalcNextLvExp(combine_mj.mst.chara_rare,level);
				gauge.value = gauge_value;
				int g = (int)Mathf.Lerp(n, 0, gauge_value);
				next_empirical_num.text = g.ToString();
			}
		}
		else {
			exp = combine_mj.trn.exp;
			gauge.value = 1.0f;
			next_empirical_num.text = "-";
		}
		return exp;
	}
	
	
	/// <summary>
	/// gauge_speed is the fills per second. mNowExp and mNextLvExp are shared by SetExpView, the
	/// LevelUp step and AddExperience as the start and target of the fill.
	/// </summary>
	float gauge_speed = 1.0f;
	float mGaugeMoveTime;
	int mNextLvExp, mNowExp; // 経験値のメモリ
	
	/// <summary>
	/// Draws a still view and stores the fill start and target. A level of 0 is read as 1. For
	/// example, 120 exp into a level needing 400 gives a gauge of 0.3 and 280 remaining. A need of
	/// 0 gives an empty bar instead of dividing by zero.
	/// </summary>
	void SetExpView(int level, int maxLevel, int exp)
	{
		if (combine_result == null || combine_mj == null){
			return;
		}
		
		empirical_num.text = exp.ToString();
		
		if(level < maxLevel){
			if(level == 0){
				level = 1; 
			}
			this.mNextLvExp = UtilityGame.CalcNextLvExp(combine_mj.mst.chara_rare,level);

			// 次のレベルまでの経験値をゲージに反映させる
			this.mNowExp = UtilityGame.CalcExpFromTotalExp(combine_mj.mst.chara_rare, exp);

		
			if(this.mNextLvExp == 0){
				gauge.value = 0.0f;
			}
			else{
				gauge.value = (float)this.mNowExp / this.mNextLvExp;
			}
			next_empirical_num.text = (this.mNextLvExp - this.mNowExp).ToString();
		}
		else{
			gauge.value = 1.0f;
			next_empirical_num.text = "-";
		}

	}
	
	
	float elapsed;

	
	/// <summary>
	/// Widgets are found by name. A click on ok_btn is routed to OnOkButton by method name.
	/// </summary>
	protected override void awakeControll ()
	{
		ok_btn = getWidgetContainer<UIButton>("ok_btn");
		if(ok_btn != null){
			AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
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
	
	protected override void startControll ()
	{
	}
	
	protected override void updateControll()
	{
		float deltaTime = Time.deltaTime;
		elapsed += deltaTime;

		switch(resultStep){
		
		
		case ResultStep.Init:
		{
			if (elapsed > 1.0f){
				SetStep(ResultStep.Success);
			}
			break;
		}
		case ResultStep.Success:
		{
			if (elapsed > 1.0f){
				SetStep(ResultStep.PlayStart);
			}
			break;
		}
		case ResultStep.PlayStart:
		{
			// When a skill name overlay exists, the step waits 3.2 s for it before the exp fill
			// starts. Otherwise the fill starts on the next frame. The loop sound started here is
			// stopped at PlayEnd.
			if(ctrlSkillName){
				if (elapsed > 3.2f){
					SystemBase<AudioManager2>.Instance.ReqSELoop("se_exp_up",null);
					SetStep(ResultStep.AddExperience);
				}

			}else{
				SystemBase<AudioManager2>.Instance.ReqSELoop("se_exp_up",null);
				
				SetStep(ResultStep.AddExperience);
			}
			break;
		}
		case ResultStep.AddExperience:
		{
			// The move time grows by gauge_speed per second and is capped at 1. play_gauge is the
			// lerp from mNowExp to mNextLvExp divided by mNextLvExp. For example, 120 to 400 at
			// t=0.5 gives 260/400 = 0.65. A full gauge triggers LevelUp.
			this.mGaugeMoveTime += deltaTime * this.gauge_speed;
			if (this.mGaugeMoveTime >= 1.0f)
				this.mGaugeMoveTime = 1.0f;
			
			play_gauge = Mathf.Lerp((float)this.mNowExp, (float)this.mNextLvExp, this.mGaugeMoveTime) / this.mNextLvExp;
			
			if (play_gauge >= 1.0f){
				SetStep(ResultStep.LevelUp);
			}
			else{
				play_exp = UpdateExpView(play_level, new_maxLevel , play_gauge);
				
				// The animation ends once the exp shown catches up with the monster's real exp.
				if(combine_mj.trn.exp <= play_exp){
					if(combine_result.skillLevelUp == 0){
						SetStep(ResultStep.PlayEnd);
					}else{
						SetStep(ResultStep.LevelUpWait);
					}
				}
			}

			break;
		}
		case ResultStep.LevelUp:
		{
			// LevelUp only does work on entry, so the fill resumes on the following frame.
			SetStep(ResultStep.AddExperience);
			break;
		}
		case ResultStep.LevelUpWait:
		{
			if(elapsed > 1.0f){
				SetStep(ResultStep.SkillUp);
			}
			break;
		}
		case ResultStep.SkillUp:
		{
			if(elapsed > 1.0f){
				SetStep(ResultStep.PlayEnd);
			}
			break;
		}
		case ResultStep.PlayEnd:
		{
			// Called every frame while at PlayEnd, so the loop sound stays stopped even if it was
			// started again.
			SystemBase<AudioManager2>.Instance.StopSELoop();
			break;
		}
		}

	}
	
	protected override void destroyControll ()
	{
	}
	/// <summary>
	/// A coroutine that adds frame time until WaitTime has passed and then requests the voice once.
	/// It has to be started with StartCoroutine.
	/// </summary>
	IEnumerator DelayVoice(string VoiceName, string BundleName, float WaitTime)
	{
		float Timer = 0;
		
		while(Timer < WaitTime)
		{
			Timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		SystemBase<AudioManager2>.Instance.ReqVoice(VoiceName,BundleName,null);
	}
}
