/*
 * Fades the first UISprite found under this object in or out. In, Out and Reset stop this object's
 * running coroutines and queue a coroutine name, and Update starts that coroutine on the first
 * frame isTrigger() holds. Each queued coroutine calls preAction and starts an NGUI alpha tween
 * whose finish calls postAction. Reset shows the sprite, waits two seconds and queues the
 * fade-out, which again waits for the trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 子のUISpriteをフェードイン・フェードアウトさせる
/// </summary>
public class ACIFader : ActionCoroutineInprementBase<ACIFader>
{
	/// <summary>
	/// トリガー成立時に開始するコルーチン名
	/// </summary>
	public string playing;
	public float resettime;
	public float fadeval;

	UISprite sprite
	{
		get { return transform.GetComponentInChildren<UISprite>(); }
	}

	/// <summary>
	/// The value becomes the fade duration for In and Out; Reset uses resettime instead.
	/// </summary>
	public override ACIFader setStepTime(float val)
	{
		fadeval = val;
		return this;
	}

	/// <summary>
	/// Compares the current alpha exactly; with the default argument it tells whether the sprite is
	/// fully faded out.
	/// </summary>
	public bool isAlphaMatching(float check = 0f)
	{
		return sprite.alpha == check;
	}

	TweenAlpha BeginTween(float duration, float alpha)
	{
		TweenAlpha tween = null;
		UISprite target = sprite;
		if (target != null)
		{
			tween = TweenAlpha.Begin(target.gameObject, duration, alpha);
		}
		return tween;
	}

	void finishTween()
	{
		postAction();
	}

	/// <summary>
	/// Without a sprite there is no tween, so postAction is called at once and the sequence still
	/// moves on.
	/// </summary>
	void PlayTween(TweenAlpha tween)
	{
		if (tween)
		{
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "finishTween";
			tween.PlayForward();
		}
		else
		{
			finishTween();
		}
	}

	protected override IEnumerator ActionOfWait()
	{
		yield break;
	}

	void Update()
	{
		if (playing == null)
			return;
		if (isTrigger())
		{
			StartCoroutine(playing);
			playing = null;
		}
	}

	protected override IEnumerator ActionOfIn()
	{
		StopAllCoroutines();
		playing = "_actionOfIn";
		yield break;
	}

	protected override IEnumerator ActionOfOut()
	{
		StopAllCoroutines();
		playing = "_actionOfOut";
		yield break;
	}

	protected override IEnumerator ActionOfReset()
	{
		StopAllCoroutines();
		playing = "_actionOfReset";
		yield break;
	}

	IEnumerator _actionOfIn()
	{
		// 事前処理
		preAction();
		PlayTween(BeginTween(fadeval, 1f));
		yield break;
	}

	IEnumerator _actionOfOut()
	{
		// 事前処理
		preAction();
		PlayTween(BeginTween(fadeval, 0f));
		yield break;
	}

	IEnumerator _actionOfReset()
	{
		// 事前処理
		preAction();
		PlayTween(BeginTween(resettime, 1f));
		yield return new WaitForSeconds(2f);
		// 表示後にフェードアウトへ
		playing = "_actionOfOut";
		yield break;
	}
}
