using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks the server to continue (revive in) the running quest through the ContinueQuest API, paid
/// with points. The continue id keeps a retried request from being charged twice.
/// </summary>
public class LoadJsons_QuestContinue : ILoadJsonUserNlib<JsonData_QuestContinue, JsonData>
{
	public string mSendContinueID;
	/// <summary>
	/// The reply's data_status; above 0 the continue was refused (for example, too few points).
	/// </summary>
	public int mDataStatus;

	public override string getMyApiName() {
		return ApiTarget.Name.ContinueQuest.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>() {
			{ "instance_id", Quest.getInstance().QuestInstanceID },
			{ "continue_id", mSendContinueID },
		};
	}

	public override void OnDataStatus(int status) {
		mDataStatus = status;
		base.OnDataStatus(status);
	}
}
