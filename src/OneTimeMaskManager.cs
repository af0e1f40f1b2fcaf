using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen mask (the frame's black screen filter) raised for one transition and lowered by the
/// same key: InMask fades it in, OutMask fades it out, each then running setevent.
/// </summary>
public class OneTimeMaskManager
{
	private static readonly HashSet<Type> masked = new HashSet<Type>();

	public static void InMask(Type key, float time = 0f, EventDelegate setevent = null)
	{
		masked.Add(key);
		Fade(1f, time, setevent);
	}

	/// <summary>
	/// Only a mask raised under this key is lowered; otherwise setevent runs at once.
	/// </summary>
	public static void OutMask(Type key, float time = 0f, EventDelegate setevent = null)
	{
		if (!masked.Remove(key))
		{
			if (setevent != null) setevent.Execute();
			return;
		}
		Fade(0f, time, setevent);
	}

	private static void Fade(float alpha, float time, EventDelegate setevent)
	{
		GameObject mask = BackGroundFrame.getScreenMaskObject(BackGroundFrame.ScreenFilter.ScreenBlack);
		UISprite sprite = mask != null ? mask.GetComponentInChildren<UISprite>() : null;
		if (sprite == null || time <= 0f)
		{
			if (sprite != null) sprite.alpha = alpha;
			if (setevent != null) setevent.Execute();
			return;
		}
		TweenAlpha tween = TweenAlpha.Begin(sprite.gameObject, time, alpha);
		if (setevent != null) EventDelegate.Add(tween.onFinished, setevent, true);
	}
}
