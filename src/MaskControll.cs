/*
 * Fades a child UISprite mask in or out with an NGUI TweenAlpha and reports completion through an
 * EventDelegate. A fade time of zero or less sets the end alpha at once and runs the callback
 * synchronously. Fading out always ends by destroying this GameObject, so the mask is used once.
 */
using System;
using UnityEngine;

public class MaskControll : UIControllBase
{
	UISprite spriteMask;

	protected override void awakeControll()
	{
		this.spriteMask = GetComponentInChildren<UISprite>();
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{

	}

	public void InMask(float fade_time, EventDelegate onFinish = null)
	{
		if (0 < fade_time)
		{
			if (spriteMask != null)
			{
				spriteMask.alpha = 0.0f;
			}

			// Alpha is reset to 0 first so the tween always covers the full 0-to-1 range, e.g. 0.5
			// s from clear to opaque.
			TweenAlpha ta = TweenAlpha.Begin(spriteMask.gameObject, fade_time, 1.0f);

			if (onFinish != null)
			{
				ta.SetOnFinished(onFinish);
			}
		}
		else
		{
			if (spriteMask != null)
			{
				spriteMask.alpha = 1.0f;
			}

			if (onFinish != null)
			{
				onFinish.Execute();
			}
		}
	}

	public void OutMask(float fade_time, EventDelegate onFinish = null)
	{
		if (0 < fade_time)
		{
			if (spriteMask != null)
			{
				spriteMask.alpha = 1.0f;
			}

			TweenAlpha ta = TweenAlpha.Begin(spriteMask.gameObject, fade_time, 0.0f);
			// SetOnFinished replaces earlier callbacks and AddOnFinished appends, so the
			// self-destroy is queued before the caller's callback.
			ta.SetOnFinished(new EventDelegate(this, "FinishOutTween"));

			if (onFinish != null)
			{
				ta.AddOnFinished(onFinish);
			}
		}
		else
		{
			if (spriteMask != null)
			{
				spriteMask.alpha = 0.0f;
			}
			
			if (onFinish != null)
			{
				onFinish.Execute();
			}

			// On the instant path the caller's callback runs before the object is destroyed.
			FinishOutTween();
		}
	}

	public void InMask(float fade_time, Color colorMask, EventDelegate onFinish = null)
	{
		if (spriteMask != null)
		{
			// The colour's alpha is then overwritten by the start alpha that the called overload
			// sets, so only the tint carries through.
			spriteMask.color = colorMask;
		}

		InMask(fade_time, onFinish);
	}

	public void OutMask(float fade_time, Color colorMask, EventDelegate onFinish = null)
	{
		if (spriteMask != null)
		{
			spriteMask.color = colorMask;
		}

		OutMask(fade_time, onFinish);
	}

	private void FinishOutTween()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

}
