/*
 * Builds the request for the StartMatching API. The name comes from the StartMatching entry of
 * Name, and the post body carries the three public ids.
 */
using UnityEngine;
using System.Collections.Generic;
using static ApiTarget;

public class LoadJson_StartMatchingData : ILoadJsonUserNlib<JsonData_StartMatchingData,MatchingStartResult>
{
	public	int map_id;
	public	int part_id;
	public	int quest_id;
	
	QuestCategList target_category = null;
	
	public void setCategory( QuestCategList q )
	{
		target_category = q;
	}
	
	public override string getMyApiName()
	{
		return Name.StartMatching.ToString();
	}
	
	/// <summary>
	/// Reads map_id, part_id and quest_id each time it is called, so those fields must be set
	/// before the request is built. Each id is boxed under a key that matches its field name.
	/// </summary>
	protected	override	Dictionary<string, object>	getNlibPostParameter()
	{
		Dictionary<string, object>	input_dic = new Dictionary<string, object>();
		input_dic.Add("map_id"	,	( object )map_id);
		input_dic.Add("part_id"	,	( object )part_id);
		input_dic.Add("quest_id",	( object )quest_id);
		return input_dic;
	}
}
