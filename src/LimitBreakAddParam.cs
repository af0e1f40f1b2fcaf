/*
 * Computes how much a monster's HP, attack and skill-power stats gain from limit breaks, and
 * drives a shared fade cycle for stat labels. Each Add method calls the same UtilityGame
 * calculator twice at the current level, once with the stored limit-break count and once with
 * zero, and returns the difference. InitSwitchingParam resets the cycle and makes the labels
 * opaque. UpdateSwitchingParam is then called once per frame to advance a six-state wait and fade
 * loop and copy the shared alpha to the labels. Because all state is static, every caller shares
 * one cycle.
 */
using UnityEngine;

public class LimitBreakAddParam : MonoBehaviour
{
	/// <summary>
	/// waitTime counts down by waitSpeed per second, so 0.5 at a speed of 0.5 lasts one second.
	/// </summary>
	static public float waitTime = 0.0f;
	/// <summary>
	/// Alpha changes by this much per second, so a fade from 1 to 0 takes 0.5 seconds.
	/// </summary>
	static public float FadeSpeed = 2.0f;
	static public float waitSpeed = 0.5f;
	static public float MaxwaitTime = 0.5f;
	static public int state = 0;
	
	static public float alpha = 1.0f;
	/// <summary>
	/// Set true at the end of the first fade-out and false at the end of the second, so it only
	/// flips while alpha is 0.
	/// </summary>
	static public bool lb_flg = false;
	
	/// <summary>
	/// HP上昇レベルリミブレ後 - HP上昇レベルリミブレ前 の値を返す
	/// </summary>
	/// <returns>The limit break add value.</returns>
	/// <param name="mj">Mj.</param>
	static public int HpLimitBreakAddValue(MonsterJoin mj){
		
		// The last argument is the monster's stored limitbreakCount.
		int after = UtilityGame.CalcHp (mj.trn.level,
											 mj.mst.chara_mini_hp,
											 mj.mst.chara_max_hp1,
											 mj.mst.chara_max_hp2,
											 mj.mst.chara_rare,
											 mj.mst.chara_grow_type_id,(mj.trn != null) ? mj.trn.limitbreakCount : 0);
		
		// Both branches pass 0, so this is the value at the same level without limit breaks, and
		// with a count of 0 both calls take identical arguments.
		int before =  UtilityGame.CalcHp (mj.trn.level,
											 mj.mst.chara_mini_hp,
											 mj.mst.chara_max_hp1,
											 mj.mst.chara_max_hp2,
											 mj.mst.chara_rare,
											 mj.mst.chara_grow_type_id,(mj.trn != null) ? 0 : 0);
		

		int ret = after - before;
		
		return ret;
	}

	/// <summary>
	/// 攻撃上昇レベルリミブレ後 - 攻撃上昇レベルリミブレ前 の値を返す
	/// </summary>
	/// <returns>The limit break add value.</returns>
	/// <param name="mj">Mj.</param>
	static public int AttackLimitBreakAddValue(MonsterJoin mj){
		
		// Same after-minus-before pattern as the HP case, using the attack columns.
		int after = UtilityGame.CalcAtk (mj.trn.level,
		                                 mj.mst.chara_mini_atk,
		                                 mj.mst.chara_max_atk1,
		                                 mj.mst.chara_max_atk2,
		                                 mj.mst.chara_rare,
		                                 mj.mst.chara_grow_type_id,(mj.trn != null) ? mj.trn.limitbreakCount : 0);
		
		int before =  UtilityGame.CalcAtk (mj.trn.level,
		                                   mj.mst.chara_mini_atk,
		                                   mj.mst.chara_max_atk1,
		                                   mj.mst.chara_max_atk2,
		                                   mj.mst.chara_rare,
		                                   mj.mst.chara_grow_type_id,(mj.trn != null) ? 0 : 0);
		
		
		int ret = after - before;
		
		return ret;
	}

	/// <summary>
	/// 特技上昇レベルリミブレ後 - 特技上昇レベルリミブレ前 の値を返す
	/// </summary>
	/// <returns>The limit break add value.</returns>
	/// <param name="mj">Mj.</param>
	static public int PowerLimitBreakAddValue(MonsterJoin mj){
		
		// Same pattern again, using chara_mini_ap1 and the two ap maxima.
		int after = UtilityGame.CalcAp (mj.trn.level,
		                                 mj.mst.chara_mini_ap1,
		                                 mj.mst.chara_max_ap1,
		                                 mj.mst.chara_max_ap2,
		                                 mj.mst.chara_rare,
		                                 mj.mst.chara_grow_type_id,(mj.trn != null) ? mj.trn.limitbreakCount : 0);
		
		int before =  UtilityGame.CalcAp (mj.trn.level,
		                                   mj.mst.chara_mini_ap1,
		                                   mj.mst.chara_max_ap1,
		                                   mj.mst.chara_max_ap2,
		                                   mj.mst.chara_rare,
		                                   mj.mst.chara_grow_type_id,(mj.trn != null) ? 0 : 0);
		
		
		int ret = after - before;
		
		return ret;
	}


	/// <summary>
	/// Call before the first update: it restarts at state 0 with one second of full opacity, while
	/// FadeSpeed keeps whatever value it has.
	/// </summary>
	static public void InitSwitchingParam(UILabel LabelHp, UILabel LabelAtk, UILabel LabelPower = null){
		waitSpeed = 0.5f;
		waitTime = 0.5f;
		state = 0;
		alpha = 1.0f;
		lb_flg = false;
		
		LabelHp.alpha = 1.0f;
		LabelAtk.alpha = 1.0f;
		if(LabelPower != null){
		LabelPower.alpha = 1.0f;
		}
	}

	static public void UpdateSwitchingParam(UILabel LabelHp, UILabel LabelAtk, UILabel LabelPower = null){
		// States run: 0 wait 1 s, 1 fade out 0.5 s, 2 fade in 0.5 s, 3 wait 1 s, 4 fade out, 5
		// fade in, then back to 0, about 4 seconds per loop at default speeds.
		switch(state){
		case 0:
			waitTime -= waitSpeed * Time.deltaTime;
			if(waitTime < 0.0f){
				state = 1;
			}
			break;
		case 1:
			alpha -= FadeSpeed * Time.deltaTime;
			if(alpha <= 0.0f){
				// Clamping keeps a long frame from carrying a negative alpha into the fade-in.
				alpha = 0.0f;
				state = 2;
				lb_flg = true;
			}
			break;
		case 2:
			alpha += FadeSpeed * Time.deltaTime;
			if(alpha >= 1.0f){
				alpha = 1.0f;
				state = 3;
				// State 3 reuses the counter that state 0 drained below zero, so it is re-armed
				// here.
				waitTime = 0.5f;
			}
			break;
		case 3:
			waitTime -= waitSpeed * Time.deltaTime;
			if(waitTime < 0.0f){
				state = 4;
			}
			break;
		case 4:
			alpha -= FadeSpeed * Time.deltaTime;
			if(alpha <= 0.0f){
				alpha = 0.0f;
				state = 5;
				lb_flg = false;
			}
			break;
		case 5:
			alpha += FadeSpeed * Time.deltaTime;
			if(alpha >= 1.0f){
				alpha = 1.0f;
				state = 0;
				waitTime = 0.5f;
			}
			break;
		}
		
		// The labels are set every frame, even while waiting.
		LabelHp.alpha = alpha;
		LabelAtk.alpha = alpha;
		if(LabelPower != null){
			LabelPower.alpha = alpha;
		}
	}
}
