/*
 * Material slot card that re-applies its UIButton's current enabled state through SetButtonEnable
 * whenever it is enabled; its lifecycle overrides only call the base versions.
 */
using UnityEngine;

public class MonsterEvolutionMaterialCard : UICardControll
{

	void OnEnable()
	{
		UIButton uibutton = GetComponent<UIButton>();
		if (uibutton != null)
		{
			SetButtonEnable(uibutton.isEnabled);
		}
	}

	#region implemented abstract members of UIControllBase


	protected override void awakeControll()
	{
		base.awakeControll();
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

	#endregion
}
