/*
 * Callback whose trigger holds once LoadBase reports that masking has ended.
 */
using UnityEngine;

/// <summary>
/// マスク表示が終わるまで待つ
/// </summary>
class ADCLoadWaiter : ActionDelegaterCallbackBase
{
	public ADCLoadWaiter(GameObject obj) : base(obj)
	{
		setTrigger(() => {
			return !LoadBase.isMasking();
		});
	}

	public override void preAction()
	{
		base.preAction();
	}

	public override void postAction()
	{
		base.postAction();
	}
}
