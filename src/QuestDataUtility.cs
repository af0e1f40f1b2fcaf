using System;
using UnityEngine;

/// <summary>
/// Loads a quest master list together with the player's progress for it.
/// </summary>
public static class QuestDataUtility
{
	/// <summary>
	/// The selection the last loaded lists belong to; the mergeMaster methods filter by it.
	/// </summary>
	public static QuestDataCombine lastQuestDataCombine { get; set; }

	/// <summary>
	/// Replaces the master and progress loaders on hundle with fresh ones for comb, and runs
	/// callback once both have loaded.
	/// </summary>
	public static void LoadToMasterAndTransaction<TMaster, TTrn>(GameObject hundle, QuestDataCombine comb, Action callback)
		where TMaster : ILoadStreamUser
		where TTrn : ILoadStreamUser
	{
		lastQuestDataCombine = comb;
		TMaster master = Reload<TMaster>(hundle, comb);
		TTrn trn = Reload<TTrn>(hundle, comb);
		QueboxCollection.createQueboxAndAddQue(typeof(TMaster).ToString() + typeof(TTrn).ToString() + callback.GetHashCode(),
			() => master.isLoaded() && trn.isLoaded(), callback);
	}

	/// <summary>
	/// Destroys the loader T already on hundle and adds a new one; a loader with setCategory gets
	/// comb before it starts loading.
	/// </summary>
	public static T Reload<T>(GameObject hundle, QuestDataCombine comb) where T : ILoadStreamUser
	{
		T last = hundle.GetComponent<T>();
		if (last != null) {
			UnityEngine.Object.Destroy(last);
		}
		T loader = hundle.AddComponent<T>();
		MyRefretion.MethodInvoke<T>(typeof(T), loader, "setCategory", new object[]{ comb });
		return loader;
	}
}
