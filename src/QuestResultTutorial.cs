using UnityEngine;

/// <summary>
/// The explanation shown over the quest result the first time (the "Tutorial" object of the result
/// panel). INIT starts it; a tap after a short wait closes it, saves the result tutorial as seen
/// and lets the result go on to its evaluation.
/// </summary>
public class QuestResultTutorial : MonoBehaviour
{
	public enum State
	{
		NONE,
		INIT,
		WAIT,
		END,
	}

	public State mState = State.NONE;

	private float mStartTime;

	void Update()
	{
		switch (mState) {
		case State.INIT:
			mStartTime = Time.time;
			mState = State.WAIT;
			break;
		case State.WAIT:
			// The tap that opened the result does not also close the explanation.
			if (Time.time - mStartTime > 0.5f && Input.GetMouseButtonDown(0)) {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				mState = State.END;
			}
			break;
		case State.END:
			mState = State.NONE;
			APEvent_Lobby.tutorial_data.result = true;
			APEvent_Lobby.SaveSetting_Save();
			gameObject.SetActive(false);
			QuestResultDialogController.getInstance().Step(QuestResultDialogController.eStep.EVALUATION);
			break;
		}
	}
}
