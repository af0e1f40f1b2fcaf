/*
 * Calls LoadBase.isLoading with false for the element's key, or "MainGame" when the key is null,
 * then destroys the object it just built.
 */
using UnityEngine;

using ActionsOfVALVORIA;

public class VALVORIAStopNowLoading : VALVORIADefault
{
	public VALVORIAStopNowLoading()
		:base()
	{
	}

	public override void PostAction()
	{
		base.PostAction();
		
		LoadBase.isLoading(false, element.VALVORIAStopNowLoadingKey != null ? element.VALVORIAStopNowLoadingKey : "MainGame");
		UnityEngine.GameObject.Destroy(newpref);
	}
};
