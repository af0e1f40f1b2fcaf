using System.Collections.Generic;

/// <summary>
/// Tells the server how far the tutorial has gone (SetTutorialState): the step reached, whether it
/// is finished, and the character drawn in the tutorial, which the server puts in the deck.
/// </summary>
public class LoadJsons_SetTutorialState : ILoadJsonUserNlib<JsonData_SetTutorialState, LitJson.JsonData>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.SetTutorialState.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		TutorialLog log = Account.getTutorial;
		return new Dictionary<string, object>() {
			{ "tutorial_step", log.Step },
			{ "tutorial_state", log.isFinish ? 1 : 0 },
			{ "inventory_id", log.DecideCharIDGasya },
		};
	}
}
