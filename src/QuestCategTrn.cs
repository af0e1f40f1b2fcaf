using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One opened map of the player.
/// </summary>
[Serializable]
public class QuestCategTrn : QuestInfo
{
	/// <summary>
	/// Every master category, with isEnabled set on those the player has opened. The master rows
	/// themselves are updated, so the flags stay on the cached categories.
	/// </summary>
	public static Dictionary<string, QuestCategList> mergeMaster()
	{
		var master = ILoadJsonUserDefault<QuestCategList>.GetInstance();
		var trans = ILoadJsonUserDefault<QuestCategTrn>.GetInstance();
		if (master == null) {
			return new Dictionary<string, QuestCategList>();
		}
		Dictionary<string, QuestCategList> data = master.GetAll().ToDictionary(c => c.Key, c => c.Value);
		if (trans != null) {
			foreach (var item in trans.GetAll<QuestCategTrn>().Values) {
				if (item != null && data.ContainsKey(item.mapId)) {
					data[item.mapId].isEnabled = true;
				}
			}
		}
		return data;
	}

	/// <summary>
	/// Loads the category master once and the opened maps afresh, then calls callback.
	/// </summary>
	public static void LoadToQuestListMerge(GameObject hundle, System.Action callback)
	{
		LoadJsons_QuestCategList master = hundle.GetComponent<LoadJsons_QuestCategList>();
		if (master == null) {
			master = hundle.AddComponent<LoadJsons_QuestCategList>();
		}
		LoadJsons_QuestCategTrn trn = QuestDataUtility.Reload<LoadJsons_QuestCategTrn>(hundle, null);
		QueboxCollection.createQueboxAndAddQue("QuestCategTrn.LoadToQuestListMerge" + callback.GetHashCode(),
			() => master.isLoaded() && trn.isLoaded(), callback);
	}
}
