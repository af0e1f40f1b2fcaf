/*
 * Starts the device loading indicator on construction, triggers once LoadBase reports loading
 * done, and stops the indicator in postAction after the base step.
 */
using UnityEngine;

/// <summary>
/// ロード中はインジケータを表示し、ロード完了まで待つ
/// </summary>
class ADCLoader : ActionDelegaterCallbackBase
{
	public ADCLoader(GameObject obj) : base(obj)
	{
		target.AddComponent<ADCLoader_Progress>().Load();
		setTrigger(() => {
			return !LoadBase.isLoading();
		});
	}

	public override void preAction()
	{
		base.preAction();
	}

	public override void postAction()
	{
		base.postAction();
		target.GetComponent<ADCLoader_Progress>().Stop();
	}
}
