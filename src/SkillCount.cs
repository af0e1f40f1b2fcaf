/*
 * Writes viewValue() as plain text to viewlabel when one is set.
 */
using UnityEngine;

public class SkillCount : IParam
{
	public override void ViewLabel()
	{
		if(viewlabel != null)
		{
			viewlabel.text = string.Format("{0}", viewValue());
		}
	}
}
