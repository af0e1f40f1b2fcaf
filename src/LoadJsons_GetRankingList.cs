using System.Collections.Generic;

using LitJson;

using ExternalPrefab = ResourceTester.ExternalPrefab;

//GetRankingListのデータを扱う。
//Nlib対応
/// <summary>
/// Get ranking list
///
/// ランキングリストの取得
/// </summary>
public class LoadJsons_GetRankingList : ILoadJsonUserNlib<JsonData_RankingList, RankingListData>
{
    /// <summary>
    /// Sent as "ranking_type" in the post parameters; set it before the request is built.
    /// </summary>
    public int ranking_type		= 1;		//ランキング種類
    public string list_type		= "toprank";//ランキングリスト種類

    /// <summary>
    /// Data Status
    ///
    /// データステータス
    /// </summary>
    public enum DataStatus
    {
        NO_RANKING_INFO         = 500001,   //ランキング情報が取得出来ませんでした
        NO_RANKING_DETAIL_INFO  = 500002,   //プレイヤー情報がありません
    }

    public System.Action onError;
    public System.Action onFinish;

	public bool presentEmpty;
	public System.Action onDataStatusAfter;
//override

    /// <summary>
    /// Setup my API name
    ///
    /// 自分のAPI名のセットアップ
    /// </summary>
	public override string getMyApiName() { return ApiTarget.Name.GetRankingList.ToString(); }

    /// <summary>
    /// Both fields are read when the request is built, so changes made after that do not affect the
    /// sent request.
    /// </summary>
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> postParameter = new Dictionary<string, object>();

        postParameter.Add("ranking_type", ranking_type);
        postParameter.Add("list_type", list_type);

        return postParameter;
    }

    /// <summary>
    /// Raises the load event
    ///
    /// ロード時に呼び出される
    /// </summary>
    public override void OnLoad()
    {
        // onFinish runs before base.OnLoad, so the callback sees state from before the base class
        // finishes its own load handling.
        if (onFinish != null)
            onFinish();

        base.OnLoad();
    }

    public override void OnError(object message)
    {
        // onError is raised before the base error handling, even though the message itself is not
        // passed to it.
        if (onError != null)
            onError();

        base.OnError(message);
    }

    /// <summary>
    /// Raises the data status event
    ///
    /// データステータスに来たら出る
    /// </summary>
    /// <param name="status"> Status </param>
    public override void OnDataStatus ( int status )
    {
        // Stays null for any status other than the two codes, so unknown statuses show no dialog.
        string data = null;

        switch ( status )
        {
            case (int)DataStatus.NO_RANKING_INFO:
                data = Messages.get(LocationEntityBase<Lobby_Ranking>.getInstance().transform, "Ranking.NoRankingInfo");
                break;

            case (int)DataStatus.NO_RANKING_DETAIL_INFO:
				data = Messages.get(LocationEntityBase<Lobby_Ranking>.getInstance().transform, "Ranking.NoRankingDetailInfo");
                break;
        }

        if ( data != null )
        {
            // The message text is read as comma-separated "title,body,button". It needs at least
            // three parts, or reading param_data[2] throws IndexOutOfRangeException.
            string[] param_data = data.Split(',');

            Dictionary<DialogController.selector, DialogController.Customize> dic_controll;

            dic_controll = new Dictionary<DialogController.selector, DialogController.Customize>()
            {
                { DialogController.selector.submit, new DialogController.Customize { text = param_data[2], action = ()=>{ DialogController.setActive( false, false ); if ( onDataStatusAfter != null ) onDataStatusAfter(); } } }
            };

            // The first two parts become the dialog's title and body text.
            DialogController.setActive(new string[]{ param_data[0], param_data[1] }, dic_controll);
        }
    }

    /// <summary>
    /// As you like Setter to ISetting setter extension
    ///
    /// 自由にISettingのセッター拡張を設定
    /// </summary>
    /// <param name="setting"> Setting </param>
    protected override void setParamExtension(ref ISetting setting)
    {
        
        base.setParamExtension(ref setting);

    }

    /// <summary>
    /// Setter extension before parsing void
    ///
    /// パーサ前のセッター拡張
    /// </summary>
    /// <param name="result"> Result </param>
    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult result)
    {
    }
}

/// <summary>
/// Get ranking list of data response
///
/// ランキングリストの取得のデータレスポンス
/// </summary>
/// <description>
/// ランキングリストの取得のレスポンスジェネリックの定義
/// </description>
public class JsonData_RankingList : JsonData {}

/// <summary>
/// Ranking list data
///
/// ランキングリストデータ
/// </summary>
[System.Serializable] public class RankingListData : ISetting
{
    /// <summary>
    /// プレイヤー情報
    /// </summary>
    public RankingListBoxData player	{get;set;}

    /// <summary>
    /// 上位プレイヤー情報リスト
    /// </summary>
    public List<RankingListBoxData> ranking 	{get;set;}
}

/// <summary>
/// Ranking list box data
///
/// ランキングリストボックスデータ
/// </summary>
public class RankingListBoxData {
    ///  ランキング
    public long rank {get;set;}
    /// ゲームユーザーID
    public string gameuserId {get;set;}
    /// ニックネーム
    public string nickname {get;set;}
    /// レベル
    public int level {get;set;}
    ///  スコア
    public long score {get;set;}          //long型

    /// <summary>
    /// リーダー
    /// </summary>
    public RankingListLeaderData inventoryLeader {get;set;}

    /// <summary>
    /// サブリーダー
    /// </summary>
    public RankingListLeaderData inventorySubLeader {get;set;}
}

/// <summary>
/// Ranking list leader data
///
/// ランキングリストリーダーデータ
/// </summary>
///
/// <description>
/// リーダー情報
/// </description>
public class RankingListLeaderData {

    /// <summary>
    ///   モンスターID
    /// </summary>
    public int mstId {get;set;}
}

/// <summary>
/// The getter to ranking list
///
/// ランキングリストへのゲッタ
/// </summary>
public class RankingListGetter : ISettingGetter<JsonData_RankingList, RankingListData>
{}

/// <summary>
/// The getter to ranking list box
///
/// ランキングリストボックスへのゲッタ
/// </summary>
public class RankingListBoxGetter : ISettingGetter<JsonData_RankingList, RankingListBoxData>
{}
