/*
 * Plays a level-up effect: Play shows the object, fires the "in" trigger and resets the timer, and
 * updateControll then counts elapsed time, switching to the "out" animation once loop seconds pass
 * and marking End once end seconds pass, both measured from the Play call.
 */
using UnityEngine;

public class MonsterStrengtheningLevelUp : UIControllBase
{
	public enum PlayStep
	{
		In,
		Out,
		End,
	};

	private PlayStep step = PlayStep.In;
	private Animator animator;
	private float _elapsed = 0.0f;
	private float _loop_duration = 0.5f;
	private float _end_duration = 1.0f;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void Play(float loop, float end)
	{
		SetView(true);
		animator.SetTrigger("in");
		this._elapsed = 0.0f;
		this._loop_duration = loop;
		this._end_duration = end;
		this.step = PlayStep.In;
	}

#region - UIControllBase
	protected override void awakeControll()
	{
		animator = GetComponent<Animator>();
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
		_elapsed += Time.deltaTime;

		switch(step)
		{
			case PlayStep.In:
				if (_loop_duration <= _elapsed)
				{
					step = PlayStep.Out;
					animator.SetBool("in", false);
					animator.SetTrigger("out");
				}
				break;
			case PlayStep.Out:
				if (_end_duration <= _elapsed)
				{
					// End is final; the object stays visible until SetView(false) is called.
					step = PlayStep.End;
				}
				break;
			default:
				break;
		}
	}

	protected override void destroyControll()
	{
	}
#endregion
}
