/*
 * Adds NGUIUtil_FitScreen to each object this loader builds.
 */
using UnityEngine;
using static ChrDefine;

using ActionsOfVALVORIA;

public class VALVORIAScreenFit : VALVORIADefault{
	public VALVORIAScreenFit() : base (){}	
	
	public override void PostAction()
	{
		base.PostAction();

		newpref.AddComponent<NGUIUtil_FitScreen>();
	}
}
