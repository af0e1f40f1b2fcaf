/*
 * Handles dialog buttons and window attachment for the background frame. Yes, No and Submit share
 * one static time stamp, so after any accepted tap every further tap within DialogInterval is
 * ignored. Attach_Add_Window hides a new window, waits for asset bundle preloading, attaches it,
 * then waits for the frame's progress to finish before showing it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Gree;
using Gree.Unity;
using Gree.Unity.Native;

class APEvent_BackGroundFrame : AttachPrefabEvent_Base
{
	private static readonly float DialogInterval = 1f;
	// Starts a full interval back, so the first tap of a session is taken.
	private static float DialogIntervalCount = -DialogInterval;

	/// <summary>
	/// ダイアログでYesを押したとき
	/// </summary>
	public void Event_Dialog_Yes ()
	{
		// Example: a tap accepted at 5.0 s blocks taps up to and including 6.0 s; one at 6.2 s is
		// taken.
		if (Time.time - DialogIntervalCount <= DialogInterval)
		{
			Debug.Log("=============== Event_Dialog_Yes wait");
			return;
		}
		DialogIntervalCount = Time.time;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		DialogController.ActionOfYes();
	}
	/// <summary>
	/// ダイアログでNoを押したとき
	/// </summary>
	public void Event_Dialog_No ()
	{
		if (Time.time - DialogIntervalCount <= DialogInterval)
		{
			Debug.Log("=============== Event_Dialog_No wait");
			return;
		}
		DialogIntervalCount = Time.time;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		DialogController.ActionOfNo();
	}
	/// <summary>
	/// ダイアログでOkを押したとき
	/// </summary>
	public void Event_Dialog_Submit ()
	{
		if (Time.time - DialogIntervalCount <= DialogInterval)
		{
			Debug.Log("=============== Event_Dialog_Submit wait");
			return;
		}
		DialogIntervalCount = Time.time;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		DialogController.ActionOfSubmit();
	}

	void OnHover(bool isOver)
	{
	}

	void OnPress(bool isDown)
	{
	}

	void OnDrag(Vector2 delta)
	{
	}

	private void Attach_Add_Window(VALVORIASendMessageTelegram args)
	{
		// The panel stays fully transparent until the progress check passes and finish sets alpha
		// back to 1.
		args.gameObject.GetComponent<UIPanel>().alpha = 0f;

		System.Func<bool> isProgressFinish = delegate() {
			return LocationEntityBase<BackGroundFrame>.getInstance().isProgressFinish;
		};
		System.Action finish = delegate() {
			args.gameObject.GetComponent<UIPanel>().alpha = 1f;
		};
		System.Func<bool> isPreLoaded = delegate() {
			return LocationEntityBase<AssetBundlePreLoading>.getInstance() != null && IAssetBundleDL<AssetBundlePreLoading>.isFinish;
		};
		System.Action attach = delegate() {
			// とりあえず背景を表示させるためにアタッチの有効な名前をつける
			args.gameObject.name = args.Parameter;
			// アタッチオブジェクト起動
			LoaderAttatch.CreateAutoComponentObject(args.gameObject);
			StartCoroutine(check(isProgressFinish, finish));
		};
		// The two checks run in sequence: the progress wait is started only from inside attach,
		// after preloading is done.
		StartCoroutine(check(isPreLoaded, attach));
	}

	/// <summary>
	/// 条件が成立するまで毎フレーム待ち、成立したら処理を実行する
	/// </summary>
	private IEnumerator check(System.Func<bool> isFinish, System.Action e)
	{
		while (true)
		{
			// Yields before the first test, so the action runs no earlier than the next frame even
			// if the condition already holds.
			yield return true;
			if (isFinish())
			{
				e();
				break;
			}
		}
		yield break;
	}
}
