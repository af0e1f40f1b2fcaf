/*
 * Shows the handheld activity indicator and logs a loading message every half second until Stop is
 * called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ロード中インジケータ
/// </summary>
class ADCLoader_Progress : MonoBehaviour
{
	public string script = "ADCLoader_Progress";

	public void Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		// Started by name because StopCoroutine with a string only stops coroutines started with
		// that same name.
		StartCoroutine("NowLoading");
	}

	public void Stop()
	{
		Handheld.StopActivityIndicator();
		StopCoroutine("NowLoading");
	}

	IEnumerator NowLoading()
	{
		while (true)
		{
			Debug.Log("            ...now Loading at ADCLoader_Progress, isLoading: {0}", LoadBase.isLoading());
			yield return new WaitForSeconds(0.5f);
		}
	}
}
