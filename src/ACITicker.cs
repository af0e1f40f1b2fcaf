/*
 * Scrolls an NGUI label used as an information bar. The last instance to wake becomes the shared
 * static target, and the static helpers set its text and restart the scroll. In resets the label
 * to its start position, waits, then moves it in iTween steps until it has travelled past its own
 * width, waits again and calls postAction. A label no wider than the screen is not moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// インフォメーションバーの文字列を流す
/// </summary>
class ACITicker : ActionCoroutineInprementBase<ACITicker>
{
	/// <summary>
	/// オブジェクトの初期位置
	/// </summary>
	protected static Vector3 initial_position;
	/// <summary>
	/// Seconds per scroll step; setStepTime replaces it.
	/// </summary>
	protected float stepval = 0.1f;
	protected Vector3 stepsize = LoaderSetting.ticker_speed;
	/// <summary>
	/// 文字列を表示するオブジェクト
	/// </summary>
	protected static GameObject target = null;

	public override ACITicker setStepTime(float val)
	{
		stepval = val;
		return this;
	}

	public override ACITicker SetMessage(string str)
	{
		target.GetComponent<UILabel>().text = str;
		return this;
	}

	protected override IEnumerator ActionOfWait()
	{
		yield break;
	}

	protected override IEnumerator ActionOfIn()
	{
		Reset();
		yield return new WaitForSeconds(LoaderSetting.ticker_start_wait);
		// 事前処理
		preAction();
		float width = target.transform.localScale.x * target.GetComponent<UILabel>().relativeSize.x;
		// Example: a label 1500 wide on a 1000-pixel screen keeps stepping until localPosition.x
		// is -1500 or less.
		while (width > Screen.width && width > -1f * target.transform.localPosition.x)
		{
			iTween.MoveAdd(target, stepsize, stepval);
			yield return new WaitForSeconds(stepval);
		}
		yield return new WaitForSeconds(LoaderSetting.ticker_repeat_wait);
		// 事後処理
		postAction();
		yield break;
	}

	protected override IEnumerator ActionOfOut()
	{
		preAction();
		postAction();
		yield break;
	}

	protected override IEnumerator ActionOfReset()
	{
		preAction();
		Reset();
		postAction();
		yield break;
	}

	void Awake()
	{
		initial_position = transform.localPosition;
		target = gameObject;
	}

	static void Reset()
	{
		target.transform.localPosition = initial_position;
	}

	public static GameObject getTarget()
	{
		return target;
	}

	public void toActionOfEnd()
	{
		target.transform.localPosition = initial_position;
	}

	public static void unsetInfoBar()
	{
		getTarget().GetComponent<ACITicker>().SetMessage(string.Empty).toActionOfIn();
	}

	public static void setInfoBar(Transform tfm)
	{
		getTarget().GetComponent<ACITicker>().SetMessage(Messages.table().@get(tfm.name)).toActionOfIn();
	}
}
