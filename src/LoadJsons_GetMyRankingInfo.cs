/*
 * Requests the player's own ranking information through the GetMyRankingInfo API with no post
 * parameters. OnLoad and OnError call onFinish or onError first, then the base handler.
 * OnDataStatus maps two status codes to message entries looked up through the Lobby_Ranking
 * instance, splits each on commas and opens a one-button dialog whose button closes it and calls
 * onDataStatusAfter. Other status codes do nothing. MyRankingInfoData and its nested classes give
 * the shape of the parsed result: ranking info, high and total scores with rank, and user data
 * with leader cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

//マイランキング情報の取得JSONを設定する
public class LoadJsons_GetMyRankingInfo : ILoadJsonUserNlib<JsonData_MyRankingInfo, MyRankingInfoData>
{
	/// <summary>
	/// Values are compared with the received status as integers, so they must match the codes the
	/// API returns.
	/// </summary>
	public enum DataStatus
	{
		NO_RANKING_INFO			= 500001,		//ランキング情報がない
		NO_RANKING_DETAIL_INFO	= 500002,		//ランキング詳細がない
	}

	public Action onError;
    public Action onFinish;

	#region nlib 通信変数設定

	/// <summary>
	/// API名称
	/// </summary>
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetMyRankingInfo.ToString();
	}
	
	/// <summary>
	/// Nlibのパラメーターを返す
	/// </summary>
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		Dictionary<string,object> result = new Dictionary<string,object>();
		
		return result;
	}

	// 通信完了通知
	public override void OnLoad ()
	{
        // Callbacks run before base.OnLoad, so they see the state before the base handler
        // finishes.
        if (onFinish != null)
            onFinish();

        base.OnLoad ();
	}

	// 通信エラー通知
	public override void OnError (object message)
	{
		// onError runs before base.OnError, which then gets the original message.
		if (onError != null)
            onError();

		base.OnError (message);
	}

	// データ状態通知
	public override void OnDataStatus (int status)
	{
		string[] message = null;
		switch (status) 
		{
			case (int)DataStatus.NO_RANKING_INFO:
				// Lobby_Ranking must exist, because its transform locates the message text.
				message = Messages.get(LocationEntityBase<Lobby_Ranking>.getInstance().transform, "Ranking.NoRankingInfo").Split(',');
				break;

			case (int)DataStatus.NO_RANKING_DETAIL_INFO:
				message = Messages.get(LocationEntityBase<Lobby_Ranking>.getInstance().transform, "Ranking.NoRankingDetailInfo").Split(',');
				break;
		}
		
		// Unknown codes leave message null and return here with no dialog and no onDataStatusAfter
		// call; otherwise the text must split into at least three comma parts, the first two going
		// to the dialog and the third labelling the submit button, or indexing throws.
		if(message==null)
			return;
		
		//Errer表示
		DialogController.setActive(new string[]{message[0],message[1]},new Dictionary<DialogController.selector,DialogController.Customize>(){
			{DialogController.selector.submit,new DialogController.Customize(){text = message[2],action = ()=>{
				// Pressing submit closes the dialog first, then runs onDataStatusAfter when it is
				// set.
				DialogController.setActive(false);
                if (onDataStatusAfter != null)
                    onDataStatusAfter();
			}}}
		});
	}
    /// <summary>
    /// Assigned by the caller; used only by the dialog button from OnDataStatus.
    /// </summary>
    public Action onDataStatusAfter;

	#endregion
	#region json 変換後設定

	/// <summary>
	/// JsonDataの拡張パラメーターのセットを行う<br/>
	/// 同ファイルで宣言されているclassを参考に適切にジェネリックを使用してください
	/// </summary>
	protected override void setParamExtension(ref ISetting val)
	{
		// No extra fields are set after parsing; the base step alone handles the value.
		base.setParamExtension (ref val);
	}

	// 通信直後のJsonDataに値を設定する
	protected override void  setParamExtensionParseBefore<Tresult>(ref Tresult val)
	{
		// Passes the received JSON through unchanged before parsing.
		JsonData data = val as JsonData;
		val = data as Tresult;
	}
	#endregion
};

[Serializable]
/// <summary>MyRankingInfoData</summary>
public class MyRankingInfoData :  ISetting
{
	public MyRankingInfoRanking_infoData	ranking_info		{ get ; set ; }	//ランキング開催中情報
	public MyRankingInfoScoreData			highScore			{ get ; set ; }	//最大スコア情報
	public MyRankingInfoScoreData			totalScore			{ get ; set ; }	//累積ランキングスコア情報
	public MyRankingInfoUserData			user				{ get ; set ; }	//ユーザー情報
}
public class MyRankingInfoRanking_infoData
{
	public string	name									{ get ; set ; }	//エリア名称
	public string	term_text								{ get ; set ; }	//ランキング開催期間文言
	public int		ranking_high_score_available			{ get ; set ; }	//ランキング開催中フラグ
	public int		ranking_total_score_available			{ get ; set ; }	//総合ランキング開催中フラグ
}
public class MyRankingInfoScoreData
{
	public long		score									{ get ; set ; }	//スコア
	public long		rank									{ get ; set ; }	//ランキング順位
}
public class MyRankingInfoUserData
{
	public string						gameuserId			{ get ; set ; }	//ユーザーID
	public string						nickname			{ get ; set ; }	//ニックネーム
	public int							level				{ get ; set ; }	//レベル
	public RankingListLeaderData		inventoryLeader		{ get ; set ; }	//リーダーデータ
	public RankingListLeaderData		inventorySubLeader	{ get ; set ; }	//サポートリーダーデータ
}


//MyRankingInfoDataJson
public class JsonData_MyRankingInfo : JsonData
{
}

/// <summary>
/// MyRankingInfoGetter
/// マイランキング情報をJSON受信し、データの取得処理を担う
/// </summary>
public class MyRankingInfoGetter : ISettingGetter<JsonData_MyRankingInfo,MyRankingInfoData>{}
