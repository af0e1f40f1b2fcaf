/*
 * Counts finished ticker runs and restarts the scroll while the count is below
 * LoaderSetting.ticker_repeat, then returns the label to its start.
 */
using UnityEngine;

/// <summary>
/// インフォメーションバーを指定回数繰り返す
/// </summary>
class ADCTicker : ActionDelegaterCallbackBase
{
	int counter;

	public ADCTicker(GameObject obj) : base(obj)
	{
	}

	public override void preAction()
	{
		base.preAction();
	}

	public override void postAction()
	{
		base.postAction();
		// Example with ticker_repeat 2: restarts at counts 0 and 1, so three runs, then
		// toActionOfEnd.
		if (counter < LoaderSetting.ticker_repeat)
		{
			counter++;
			target.GetComponent<ACITicker>().toActionOfIn();
		}
		else
		{
			target.GetComponent<ACITicker>().toActionOfEnd();
		}
	}
}
