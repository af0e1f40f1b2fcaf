/*
 * Asks the server for the items the user holds, sending no parameters. It turns each element of
 * the JSON array in the response into a GetItemUserData, with every field converted to a string,
 * and stores it under the keys "1", "2" and so on. getItemUserData later reads one entry back by
 * that key from the shared default instance and returns null if the lookup throws.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// ガチャアイテム所持確認
/// </summary>
public class LoadJsons_GetItemUserData : ILoadJsonUserNlib<JsonData_GetItemUserData, JsonData>
{
	#region ステータス
	public enum DataStatus
	{
		no_item = 220001,
		unknown_error = 999999,
	}

	public int data_status;
	#endregion
	/// <summary>
	/// ロード前呼び出し
	/// </summary>
	/// <param name="val">Value.</param>
	protected override void setParamExtension(ref ISetting val)
	{

		base.setParamExtension(ref val);
	}

	/// <summary>
	/// APIの名称を返す
	/// </summary>
	/// <returns></returns>
	public override string getMyApiName(){return ApiTarget.Name.GetItemUserData.ToString(); }

    protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		return param;
	}

	/// <summary>
	/// パース前パラメータ取得処理
	/// </summary>
	/// <typeparam name="Tresult">T result.</typeparam>
	/// <param name="val">Value.</param>
	protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
	{
		//パース前パラメータ取得処理
		base.setParamExtensionParseBefore<Tresult>(ref val);

		try
		{
			JsonData json = val as JsonData;
			// Keys are 1-based positions, not item ids: a response
			// [{item_id:5,...},{item_id:9,...}] stores the first under "1" and the second under
			// "2". If an element lacks a field, the loop stops there, earlier items stay stored
			// and the error is only logged.
			for (int i = 0; i < json.Count; i++)
			{
				//アイテムの数だけ回す
				GetItemUserData item = new GetItemUserData();
				item.item_id = json[i]["item_id"].ToString();
				item.category = json[i]["category"].ToString();
				item.num = json[i]["num"].ToString();
               
				this.Add<GetItemUserData>((i + 1).ToString(), item);
			}
		}catch(Exception e) {
			Debug.LogError("{0}", e);
		}
	}
	/// <summary>
	/// アイテム所持データ取得用
	/// </summary>
	public static GetItemUserData getItemUserData(string num)
	{
		try{
			return ILoadJsonUserDefault<JsonData_GetItemUserData>.GetInstance().Get<GetItemUserData>(num);

		}catch(Exception e){
			Debug.LogWarning(e);
			return null;
		}
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
	}
}
// データをシリアライズ化するのにそれぞれ必要
public class JsonData_GetItemUserData : JsonData { }

[Serializable]
public class GetItemUserData : ISetting
{
    public string item_id { get; set; } // アイテムid
    public string category { get; set; } // カテゴリー
    public string num { get; set; } // 個数
}
