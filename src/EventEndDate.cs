/*
 * Loads the active event term through the GetActiveEventTerm API with no post parameters. Before
 * parsing, an endDate equal to JSON_NULL_PARAM becomes JSON null; after parsing, _endDate keeps
 * the parsed date or a new MyDateTime when none came back. OnLoad hands _endDate to onFinish and
 * then runs the base OnLoad.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>JsonData_EventEndDate</summary>
public class JsonData_EventEndDate : JsonData
{
}

/// <summary>
/// EventDate
/// </summary>
public class LoadJsons_EventEndDate : ILoadJsonUserNlib<JsonData_EventEndDate,EventEndDate>
{
	public System.Action<MyDateTime> onFinish;
	#region protected member
	// ============================================================
	// protected member
	
	/// <summary>
	/// nlib上のAPI名称
	/// </summary>
	/// <returns></returns>
	public override string getMyApiName()
	{
		
		return ApiTarget.Name.GetActiveEventTerm.ToString();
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
		
		// The text comparison turns the loader's null marker into a real JSON null so endDate
		// parses as null instead of as a date string.
		if(data["endDate"].ToString()==LoaderSetting_Method.JSON_NULL_PARAM)
			data["endDate"] = null;
		
		val = data as Tresult;
	}
	//データのセット
	protected override void setParamExtension(ref ISetting val)
	{
		EventEndDate data = val as EventEndDate;
		// A missing end date becomes a new MyDateTime, so onFinish never receives null from this
		// path.
		_endDate = data.endDate!=null ? data.endDate : new MyDateTime();
	}
	public override void OnLoad()
	{
		// onFinish runs before base.OnLoad, with _endDate already set by setParamExtension.
		if(onFinish!=null)
			onFinish(_endDate);
		
		base.OnLoad();
	}
	#endregion
	// ============================================================
	// member
	
	public MyDateTime _endDate;
}

[Serializable]
/// <summary>EventEndDate</summary>
public class EventEndDate : ISetting
{
    ///<summary>イベントの期間（終了時間のみ使用する）</summary>
    public MyDateTime endDate{get; set;}
};

/// <summary>
/// イベント終了時間を取得
/// </summary>
public class EventEndDateGetter : ISettingGetter<JsonData_EventEndDate,EventEndDate>{}
