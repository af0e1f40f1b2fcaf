using System.Collections.Generic;

/// <summary>
/// Starts a quest through the StartQuest API. The server checks and spends the stamina; a
/// data_status of 160004 means too little stamina.
/// </summary>
public class LoadJsons_QuestStart : ILoadJsonUserNlib<JsonData_QuestStart, QuestStartResult>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	/// <summary>
	/// The helper's user id.
	/// </summary>
	public string gameUserId;
	public int select_deck;

	public override string getMyApiName() {
		return ApiTarget.Name.StartQuest.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>() {
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "gameuser_id", gameUserId },
			{ "select_deck", select_deck },
		};
	}

	/// <summary>
	/// The reply of the last StartQuest, or null when there is none (no loader, or an error status
	/// without data).
	/// </summary>
	public static QuestStartResult getQuestStartResult() {
		var loader = GetInstance();
		return loader != null ? loader.Get<QuestStartResult>("0") : null;
	}
}
