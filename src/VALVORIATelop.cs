/*
 * Registers the built object under its name with ActionTelopDefault before running the base
 * PostAction.
 */
using UnityEngine;

using ActionsOfVALVORIA;

public class VALVORIATelop : VALVORIADefault 
{
	public VALVORIATelop()
		:base()
	{
	}

	public override void preAction()
	{
		base.preAction();
	}
	
	public override void PostAction()
	{
		ActionTelopDefault.Add( newpref.name, newpref );

		base.PostAction();
	}
}
