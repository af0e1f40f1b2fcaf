/*
 * Requests a ranking reward box through the GetGetRanking API, posting ranking_info_id. OnLoad and
 * OnError call onFinish or onError first, then the base handler. OnDataStatus maps four status
 * codes to message entries looked up through the Lobby_Achievement instance, splits each on commas
 * and opens a one-button dialog whose button closes it and calls onDataStatusAfter. Other codes do
 * nothing. RankingBoxData gives the parsed box: number, total, description and param kept as
 * received, received flag and an array of RankingData reward entries, each with category, itemId
 * and count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

//ランキング報酬一覧JSONを設定する
public class LoadJsons_GetRanking : ILoadJsonUserNlib<JsonData_Ranking, RankingBoxData> 
{
	/// <summary>
	/// Values are compared with the received status as integers, so they must match the codes the
	/// API returns.
	/// </summary>
	public enum DataStatus
	{
		NO_RANKING_INFO				= 280001,		//ランキング情報がない
		NO_RANKING_DETAIL_INFO		= 280002,		//ランキング詳細がない
		ALREADY_GET_RANKING_PRIZE	= 280003,		//報酬受取後
		NO_RANKING_PRIZE_INFO		= 280004,		//報酬情報なし
	}

	public Action onError;
    public Action onFinish;
	public bool presentEmpty = false;

	#region nlib 通信変数設定
	//ランキング情報ID
	public int ranking_info_id = 1;

	/// <summary>
	/// API名称
	/// </summary>
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetGetRanking.ToString();
	}
	
	/// <summary>
	/// Nlib上のパラメーターを返す
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		Dictionary<string,object> result = new Dictionary<string,object>();
		// With the default the posted parameters are {"ranking_info_id": 1}.
		result.Add("ranking_info_id",ranking_info_id);
		
		return result;
	}

	// 通信完了通知
	public override void OnLoad ()
	{
        // onFinish runs before base.OnLoad.
        if (onFinish != null)
            onFinish();

        base.OnLoad ();
	}

	// 通信エラー通知を記述
	public override void OnError (object message)
	{
		// onError runs before base.OnError, which then gets the original message.
		if (onError != null)
            onError();

		base.OnError (message);
	}

	// データ状態（エラーとかで）通知を記述
	public override void OnDataStatus (int status)
	{
		string[] message = null;
		switch (status) 
		{
			case (int)DataStatus.NO_RANKING_INFO:
				// The Lobby_Achievement instance must exist, because its transform locates the
				// message text.
				message = Messages.get(LocationEntityBase<Lobby_Achievement>.getInstance().transform, "Ranking.NoRankingInfo").Split(',');
				break;

			case (int)DataStatus.NO_RANKING_DETAIL_INFO:
				message = Messages.get(LocationEntityBase<Lobby_Achievement>.getInstance().transform, "Ranking.NoRankingDetailInfo").Split(',');
				break;

			case (int)DataStatus.ALREADY_GET_RANKING_PRIZE:
				message = Messages.get(LocationEntityBase<Lobby_Achievement>.getInstance().transform, "Ranking.AlreadyGetRankingPrise").Split(',');
				break;

			case (int)DataStatus.NO_RANKING_PRIZE_INFO:
				message = Messages.get(LocationEntityBase<Lobby_Achievement>.getInstance().transform, "Ranking.NoRankingPrizeInfo").Split(',');
				break;
		}

		// Unknown codes leave message null and return here with no dialog; otherwise the text must
		// split into at least three comma parts, the first two for the dialog and the third for
		// the submit button, or indexing throws.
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
    public Action onDataStatusAfter;

	#endregion
	#region json 変換後設定

	/// <summary>
	/// JsonDataの拡張パラメーターのセットを行う<br/>
	/// 同ファイルで宣言されているclassを参考に適切にジェネリックを使用してください
	/// </summary>
	protected override void  setParamExtension(ref ISetting val)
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
/// <summary>RankingBoxData</summary>
public class RankingBoxData :  ISetting
{
	public int			num{ get; set; } //ＢＯＸ番号
	public int			total {get; set; } //総獲得数
	public string		description{ get; set; } //説明文(送受信形式は受信したまま保存)
	public string		param{ get; set; } //パラメータ(送受信形式は受信したまま保存)
	public bool			received{ get; set; } //受取状況
	public RankingData[]	achievement{ get; set; } //報酬
}

// RankingDataData
public class RankingData
{
	public DataCategory category { get; set;}
	public int itemId { get; set; }
	public int count { get; set; }

	//アイテムの分類
	//※enum変更不可
	public enum DataCategory
	{
		/// <summary>
		/// Numbers are written out so each member keeps its value; 6 has no member.
		/// </summary>
		Card		= 0,  //カード
		ChargePoint		= 1, //有償ピース
		NoChargePoint	= 2, //無償ピース
		Money		= 3, //お金
		Item		= 4, //アイテム
		FriendPoint	= 5, //フレンドポイント
		EvolutionMaterial = 7, //進化素材
		TradeItem	= 8, //強化素材/ 交換チケット
	}
}



//RankingBoxDataJson
public class JsonData_Ranking : JsonData
{
}

/// <summary>
/// RankingGetter
/// ランキング報酬JSONを受信し、データの取得処理を担う
/// </summary>
public class RankingGetter : ISettingGetter<JsonData_Ranking,RankingBoxData>{}
