/*
 * Sets up a support character from the Supportsetting entry named by element.style. preAction
 * copies that entry onto the load element. PostAction tags the built object Wall, copies its
 * combat values into AppCharacter, passes mask 1<<14 with mEtcF to Utility.orFLAG and adds it to
 * the support list.
 */
using System;
using UnityEngine;
using static ChrDefine;
using ActionsOfVALVORIA;

public class VALVORIAAppSupport : VALVORIAAppCharacter
{
	public VALVORIAAppSupport()
		:base()
	{
	}

	public override void preAction()
	{
		base.preAction();
		if (element.style != null) {

			var supportsetting = ILoadJsonUserDefault<Supportsetting>.GetInstance().Get(element.style);
			
			if( supportsetting != null )
			{
				MyRefretion.convertRefrection<UriElement, Supportsetting>(ref element, supportsetting);
			}
		}
	}
	public override void PostAction()
	{
		base.PostAction();
		
		newpref.tag = "Wall";
		
		AppCharacter c = newpref.GetComponent<AppCharacter>();		
		
		var _supportSetting = ILoadJsonUserDefault<Supportsetting>.GetInstance().Get(element.style);
		
		if (_supportSetting != null)
		{
			c.mAttack = _supportSetting.attack;
			c.mDefence = _supportSetting.defence;
			c.mAccel = _supportSetting.accel;
			c.mSpeedMax = _supportSetting.speedMax;
			c.mSpeedMaxCoefficient = _supportSetting.speedMaxCoefficient;
			// The element is parsed from its text name, so the setting must hold an eElement
			// member name.
			c.mElement = (ChrDefine.eElement)System.Enum.Parse(typeof(ChrDefine.eElement), _supportSetting.element);
		}
		Utility.orFLAG(ref c.mEtcF, (uint)(1<<14));
		
		SystemBase<BattleSystem>.Instance.AddSupportList(c);
	}
}
