/*
 * Plays a timed two-phase animation on a UI object and can show a monster card image on it. Play
 * shows the object, fires the animator's "in" trigger and resets the timer. Each update then
 * switches the animator to "out" once the loop duration has passed, and marks the sequence End
 * once the end duration has passed. awakeControll caches the Animator, so it has to run before
 * Play is called.
 */
using UnityEngine;

public class MonsterAutoStrengtheningDrama : UIControllBase
{
	public enum PlayStep
	{
		In,
		Out,
		End
	}

	/// <summary>
	/// In and Out are the timed phases; once the step is End, updates only keep adding to the
	/// timer.
	/// </summary>
	private MonsterAutoStrengtheningDrama.PlayStep step;
	private Animator animator;
	/// <summary>
	/// This timer is not reset between phases, so the end duration counts from Play: Play(0.5f, 1f)
	/// switches to "out" at 0.5s and reaches End at 1s.
	/// </summary>
	private float _elapsed;
	private float _loop_duration = 0.5f;
	private float _end_duration = 1f;

	public MonsterAutoStrengtheningDrama()
	{
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void Play(float loop, float end)
	{
		this.SetView(true);
		this.animator.SetTrigger("in");
		this._elapsed = 0f;
		this._loop_duration = loop;
		this._end_duration = end;
		this.step = MonsterAutoStrengtheningDrama.PlayStep.In;
	}

	public void SetMedal(MstMonster mst)
	{
		// If this child path or its sprite is missing, the card image is left unchanged.
		Transform transform = base.transform.Find("koro_01/koro_kyouka_01/card_base");
		if (transform)
		{
			UISprite component = transform.GetComponent<UISprite>();
			if (component)
			{
				// mst.index must hold an integer string, since int.Parse throws on anything else.
				component.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mst.index));
				component.spriteName = mst.image;
			}
		}
	}

	protected override void awakeControll()
	{
		this.animator = base.GetComponent<Animator>();
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		this._elapsed += Time.deltaTime;
		switch (this.step)
		{
		case MonsterAutoStrengtheningDrama.PlayStep.In:
			if (this._loop_duration <= this._elapsed)
			{
				this.step = MonsterAutoStrengtheningDrama.PlayStep.Out;
				this.animator.SetBool("in", false);
				this.animator.SetTrigger("out");
			}
			break;
		case MonsterAutoStrengtheningDrama.PlayStep.Out:
			if (this._end_duration <= this._elapsed)
			{
				this.step = MonsterAutoStrengtheningDrama.PlayStep.End;
			}
			break;
		}
	}

	protected override void destroyControll()
	{
	}
}
