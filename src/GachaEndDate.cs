/*
 * Loads the earliest end time of the active gachas through the GetActiveGachaEndDate API with no
 * post parameters. Before parsing, an endDate equal to JSON_NULL_PARAM becomes JSON null; after
 * parsing, _endDate holds the DateTime inside the parsed MyDateTime. When no end date is given it
 * holds 1970-01-01 00:00:00, and OnLoad passes it to onFinish before the base OnLoad.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>JsonData_GachaEndDate</summary>
public class JsonData_GachaEndDate : JsonData
{
}

/// <summary>
/// GachaEndDate
/// </summary>
public class LoadJsons_GachaEndDate : ILoadJsonUserNlib<JsonData_GachaEndDate,GachaEndDate>
{
	public System.Action<DateTime> onFinish;
	#region protected member
	// ============================================================
	// protected member
	
	/// <summary>
	/// nlib上のAPI名称
	/// </summary>
	/// <returns></returns>
	public override string getMyApiName()
	{
		 
		return ApiTarget.Name.GetActiveGachaEndDate.ToString();
	}
	/// <summary>
	/// Nlibのポストパラメーターを格納した辞書を返す
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		Dictionary<string,object> result = new Dictionary<string,object>();
		
		return result;
	}
	/// <summary>
	/// JsonDataの拡張パラメーターのセットを行う<br/>
	/// 同ファイルで宣言されているclassを参考に適切にジェネリックを使用してください
	/// </summary>
	protected override void  setParamExtensionParseBefore<Tresult>(ref Tresult val)
	{
		JsonData data = val as JsonData;

		// Replacing the loader's null marker with JSON null lets endDate parse as null when no
		// gacha is active.
		if(data["endDate"].ToString()==LoaderSetting_Method.JSON_NULL_PARAM)
			data["endDate"] = null;
		
		val = data as Tresult;
	}
	//データのセット
	protected override void setParamExtension(ref ISetting val)
	{
		GachaEndDate data = val as GachaEndDate;
		// The fixed 1970-01-01 00:00:00 value marks "no end date", so callers compare against it
		// rather than null.
		_endDate = data.endDate!=null ? data.endDate.datetime : new DateTime(1970,1,1,0,0,0,0);
	}
	public override void OnLoad()
	{
		// onFinish runs before base.OnLoad, with _endDate already set.
		if(onFinish!=null)
			onFinish(_endDate);

		base.OnLoad();
	}

	#endregion
	// ============================================================
	// member
	
	public DateTime _endDate;
}

[Serializable]
/// <summary>GachaEndDate</summary>
public class GachaEndDate : ISetting
{
	///<summary>有効なガチャの最短終了時刻(ガチャが有効ではない場合はnull)</summary>
	public MyDateTime endDate{get; set;}
}
/// <summary>
/// ガチャ終了時間を取得
/// </summary>
public class GachaEndDateGetter : ISettingGetter<JsonData_GachaEndDate,GachaEndDate>{}
