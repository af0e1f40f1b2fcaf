using UnityEngine;

/// <summary>
/// The "success" / "great success" banner of the strengthening result: Play shows it and runs its
/// in animation, and after the given time it runs the out animation and hides.
/// </summary>
public class MonsterStrengtheningSucces : UIControllBase
{
	private Animator animator;
	private float _elapsed;
	private float _duration;
	private bool playing;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void Play(float duration)
	{
		SetView(true);
		if (animator != null)
		{
			animator.SetTrigger("in");
		}
		_elapsed = 0.0f;
		_duration = duration;
		playing = true;
	}

	protected override void awakeControll()
	{
		animator = GetComponent<Animator>();
	}

	protected override void updateControll()
	{
		if (!playing)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		if (_duration <= _elapsed)
		{
			playing = false;
			if (animator != null)
			{
				animator.SetTrigger("out");
			}
			SetView(false);
		}
	}
}
