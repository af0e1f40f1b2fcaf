/*
 * Names the data-loading component types behind the monster manager in two groups, master tables
 * and per-user data that can be reloaded; List returns both, master types first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LSUser_MonsterManager<T> : ILoadStreamUserCollection<T>
{
	private Type[] MasterList = new Type[]{
		typeof(LoadJsons_MstDefines),
		typeof(LoadJsons_MstMonster),
		typeof(LoadJsons_MstBuildUp),
		typeof(LoadJsons_MstGrowCoef),
		typeof(LoadJsons_MstLevelLimit),
		typeof(LoadJsons_MstExpTable),
		typeof(LoadJsons_MstEvolution),
		typeof(LoadJsons_LeaderSkillSetting),
		typeof(LoadJsons_MemberSkillSetting),
		typeof(LoadJsons_ActiveSkillSetting),
		typeof(LoadJsons_GetExpSpeech),
		typeof(LoadJsons_CardExplaine),
		typeof(LoadJsons_MstUserLevel),
		typeof(LoadJsons_CardGetSpeech),
		typeof(LoadJsons_MstLimitBreakMaterial),
		typeof(LoadJsons_GetLimitbreakMaterialInfo),
		};
	/// <summary>
	/// Public so the manager's reload can destroy and re-add only these components, leaving the
	/// master tables loaded.
	/// </summary>
	public Type[] ReloadList =  new Type[]{
		typeof(LoadJsons_TrnMonster),
		typeof(LoadJsons_TrnMonsterLibrary),
		typeof(LoadJsons_GetLimitbreakMaterialUserData),
		};

	public override Type[] List() { return MasterList.Concat(ReloadList).ToArray(); }
}
