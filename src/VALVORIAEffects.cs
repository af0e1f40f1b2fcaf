/*
 * Loads a screen filter effect whose component list comes from AddComponentFixList instead of the
 * base list. After building, the object gets an ACIFader reset with
 * LoaderSetting.screenfilter_time and is stored by name in BackGroundFrame's screenfiler
 * collection.
 */
using UnityEngine;

using ActionsOfVALVORIA;

/// <summary>
/// VALVORIAEffects.
/// 効果に関する情報を描画する。
/// </summary>
public class VALVORIAEffects : VALVORIADefault
{	
	public VALVORIAEffects()
		:base()
	{
	}
	
	protected override void SetTransform ()
	{
		base.SetTransform();
	}
	
	protected override void AddComponentList ()
	{
		AddComponentFixList();
	}
	
	public override void preAction()
	{
		base.preAction();
	}
	
	public override void PostAction()
	{
		base.PostAction();
		
		newpref.AddComponent<ACIFader>().setDelegater(new ADCLoadWaiter(newpref)).setStepTime(LoaderSetting.screenfilter_time).toActionOfReset();
		
		LocationEntityBase<BackGroundFrame>.getInstance().screenfiler.Add( newpref.name, newpref );
	} 
};
