/*
 * Gacha result effect loader that adds an EffectControlSystem to the object once the base
 * PostAction has built it.
 */
using UnityEngine;

using ActionsOfVALVORIA;

/// <summary>
/// VALVORIAGachaResultEffect.
/// 効果に関する情報を描画する。
/// </summary>
public class VALVORIAGachaResultEffect : VALVORIADefault
{
	public VALVORIAGachaResultEffect()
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
		
		newpref.AddComponent<EffectControlSystem>();
	}
};
