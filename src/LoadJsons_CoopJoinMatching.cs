using System;
using System.Collections.Generic;

/// <summary>
/// Joins a listed co-op room (JoinMatching); row "0" tells the room server and the quest. A room
/// that is gone comes back as a data status, shown with the "roomDestroy" message.
/// </summary>
public class LoadJsons_CoopJoinMatching : ILoadJsonUserNlib<JsonData_CoopJoinMatching, CoopJoinMatching>
{
	public string room_id;
	public int select_deck;
	/// <summary>The room host's gameuserId.</summary>
	public string matching_userId;

	public Action<int> onDataStatusAfter;

	public override string getMyApiName() { return ApiTarget.Name.JoinMatching.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("room_id", room_id);
		param.Add("select_deck", select_deck);
		param.Add("matching_userId", matching_userId);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		// title, body, button
		string[] texts = Messages.get(LocationEntityBase<Lobby_Coop>.getInstance().transform, "LoadJsons_CoopJoinMatching.roomDestroy").Split(',');
		var setting = new Dictionary<DialogController.selector, DialogController.Customize> {
			{ DialogController.selector.submit, new DialogController.Customize { text = texts[2], action = () => {
				DialogController.setActive(false, false);
				if (onDataStatusAfter != null) onDataStatusAfter(status);
			}}}
		};
		DialogController.setActive(new string[] { texts[0], texts[1] }, setting);
	}
}
