/*
 * Shows and hides a full-screen mask dialog through a static instance set in Awake. setActive
 * picks the Enable or Disable tween and runs it as a coroutine on the BackGroundFrame instance.
 * The overridden Play activates the object before a show tween and deactivates it after a hide
 * tween finishes. Start hides the mask once at startup.
 */
using UnityEngine;
using System.Collections;

public class ScreenMaskController : DialogController
{
	/// <summary>
	/// Set in Awake; setActive does nothing while it is null.
	/// </summary>
	private static ScreenMaskController instance;
	private System.Collections.IEnumerator mCoroutine;
	public float [] tween_movetime = new float[]{ 0.0f, 0.01f };
	public float [] tween_alpha = new float[]{ 1.0f, 1.0f };
	public Vector3 [] tween_scale = new Vector3[]{ Vector3.one, new Vector3( 1.0f, 1.0f, 1.0f )};
	public Vector3[] pos = new Vector3[]{ Vector3.zero, Vector3.zero };
	public iTween.EaseType[] tween_type = new iTween.EaseType[] { iTween.EaseType.linear, iTween.EaseType.linear };
	public ScreenMaskController()
	{
	}
	public static ScreenMaskController getInstance()
	{
		return instance;
	}
	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		setActive(false);
	}
	public static void setActive(bool bl)
	{
		if (instance == null)
			return;
		//only active activeSelf is not false
		if(((instance.gameObject.activeSelf && !bl) || bl) )
		{
			instance.gameObject.SetActive(true);
			if (instance.mCoroutine != null)
			{
				// Any running tween is stopped first, so show and hide never overlap.
				LocationEntityBase<BackGroundFrame>.getInstance().StopCoroutine(instance.mCoroutine);
			}
			instance.mCoroutine = instance.Play(bl ? instance.Enable() : instance.Disable(),bl);
			// The coroutine runs on BackGroundFrame, not on the mask, so it is not tied to the
			// mask object that Play deactivates.
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(instance.mCoroutine);
		}
	}
	protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting,bool tomasking = false)
	{
		if (tomasking) 
		{
			this.gameObject.SetActive (true);
		}
		NGUIUtil_TweenController.Begin(setting,string.Empty);
		// Waits the tween's duration before hiding, so the fade-out is visible.
		yield return new WaitForSeconds(setting.time);
		if(tomasking == false)
		{
			this.gameObject.SetActive(false);
		}
	}	
	/// <summary>
	/// index selects one slot of the two-slot parallel arrays above.
	/// </summary>
	protected override DialogController.DialogSetting GetSetting(int index)
	{
		return new DialogController.DialogSetting()
		{
			target = this.gameObject,
			tween_movetime = tween_movetime[index],
			tween_scale = tween_scale[index],
			tween_alpha = tween_alpha[index],
			pos = pos[index],
			tween_type = tween_type[index]
		};
	}
	
}
