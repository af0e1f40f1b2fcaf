/*
 * Builds the quest scene's battle host. After the base PostAction creates newpref, it attaches the
 * battle, camera, player input, effect, post-process, enemy control and battle info components, in
 * that order.
 */
using UnityEngine;
using static ChrDefine;

using ActionsOfVALVORIA;

public class VALVORIAAppQuestSystem : VALVORIADefault
{
	
	public VALVORIAAppQuestSystem()
		:base()
	{
	}
	
	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();
		
		Debug.Log("VALVORIAAppQuestSystem: システム追加");
		//戦闘に必要なシステム追加
		newpref.AddComponent<BattleSystem>();
		newpref.AddComponent<BattleCameraSystem>();
		newpref.AddComponent<PlInputSystem>();
		newpref.AddComponent<EffectControlSystem>();
		newpref.AddComponent<ChrPostProcessSystem>();
		newpref.AddComponent<EnemyControlSystem>();
		newpref.AddComponent<BattleInfoManager>();
	}
}
