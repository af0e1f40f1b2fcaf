/*
 * Requests deck data from the GetDeckData API and posts deck_id and deck_data, both of which
 * default to 1. OnLoad starts polling streams for the owner profile and the monster library.
 * OnError invokes the onError delegate. JsonData_Lobby_Monster is an empty subclass of JsonData
 * used as the result type.
 */
using System;
using LitJson;
using UnityEngine;

public class Lobby_MonsterNlib : ILoadJsonUserNlib<JsonData_Lobby_Monster, JsonData> {
	/// <summary>
	/// モンスター合成の編成リストの編成選択が行われていない際の
	/// ステータスの参照領域、通信エラー時に呼び出すデリゲート
	/// </summary>
	public Action onError;
	/// <summary>
	/// どの編成情報を取得するか
	/// </summary>
	public int deck_id = 1;
	/// <summary>
	/// 取得する対象（編成情報・編成ステータス）
	/// </summary>
	public int deck_data = 1;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetDeckData.ToString ();
	}
	public override void OnLoad()
	{
		//合成の編成リストから編成を選択した際に、表示するステータスの取得が行われる為
		//以下２つの通信は、カード長押し時に、表示を更新するのに潰すとクラッシュ。。。
		LoadStreamPolling.Create<LoadJsons_OwnerProfile> (ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
		LoadStreamPolling.Create<LoadJsons_TrnMonsterLibrary> (ILoadJsonUserDefault<JsonData_TrnMonsterLibrary>.GetInstance() as LoadJsons_TrnMonsterLibrary);
	}
	public override void OnError(object message)
	{
		// Requires onError to be assigned; if it is null, Invoke throws a NullReferenceException.
		this.onError.Invoke ();
	}
	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter ()
	{
		System.Collections.Generic.Dictionary<string, object> ret = new System.Collections.Generic.Dictionary<string, object> ();
		// With the default values, the request posts deck_id 1 and deck_data 1.
		ret.Add ("deck_id", this.deck_id);
		ret.Add ("deck_data", this.deck_data);
		return ret;
	}
	protected override void setParamExtensionParseBefore<Tresult> (ref Tresult val)
	{
	}
}

public class JsonData_Lobby_Monster:JsonData {
}
