using UnityEngine;
using System;
using System.Collections;

using Obj = UnityEngine.Object;

/// <summary>
/// Base of the boot-screen sequence; each frame shows its target and runs its own coroutine.
/// </summary>
public abstract class VALVORIABootFrameCoroutine_Base:MonoBehaviour
{
	
	/// <summary>
	/// Static, so only one queued frame exists at a time, and the last setNext call wins.
	/// </summary>
	public static VALVORIABootFrameCoroutine_Base next;
	public GameObject timer;
	public GameObject current;
	/// <summary>
	/// Timings are copied from Define when each component is created; indices 0 to 4 are display,
	/// fade-in, fade-out, current display and blink.
	/// </summary>
	public float dispTime = Define._boot_scene_time_collection[0];
	public float fadeInTime = Define._boot_scene_time_collection[1];
	public float fadeOutTime = Define._boot_scene_time_collection[2];
	public float curDispTime = Define._boot_scene_time_collection[3];
	public float blinktime = Define._boot_scene_time_collection[4];
	
	protected abstract IEnumerator play();
	//=======================================
	// toプロパティメソッド
	//=======================================
	public VALVORIABootFrameCoroutine_Base setNext()
	{
		next = this;
		return this;
	}
	public VALVORIABootFrameCoroutine_Base setTimer(GameObject t)
	{
		this.timer = t;
		return this;	
	}
	public VALVORIABootFrameCoroutine_Base setTarget(GameObject t)
	{
		this.current = t;
		return this;
	}

	//=======================================
	// to行動メソッド
	//=======================================
	public void Action()
	{
		// The target is activated before the coroutine starts; a null target throws.
		current.SetActive(true);
		StartCoroutine(play());
	}
}

public class VALVORIABootFrameCoroutine_Title : VALVORIABootFrameCoroutine_Base
{
	protected override IEnumerator play ()
	{
		BackGroundFrame.getScreenFader(BackGroundFrame.ScreenFilter.ScreenBlack).toActionOfOut();
		yield return new WaitForSeconds(fadeOutTime);
		// Set only after the full fade-out wait, so polling callers know the title fade has
		// finished.
		isPlayed = true;
	}
	public bool isPlayed = false;
	void OnDestroy()
	{
		StopCroutine();
	}
	public void StopCroutine()
	{
		StopAllCoroutines();
	}
}

public class VALVORIABootFrameCoroutine_Copyright : VALVORIABootFrameCoroutine_Base
{
	protected override IEnumerator play ()
	{
		// Throws when nothing was queued with setNext; the slot is cleared so a frame cannot run
		// twice. The next frame starts at once, as the windows the boot frame attaches to it
		// next need it awake; the copyright stays up for its display time.
		VALVORIABootFrameCoroutine_Base.next.Action();
		VALVORIABootFrameCoroutine_Base.next = null;
		yield return new WaitForSeconds(dispTime);
		current.SetActive(false);
	}
}
