using System;
using System.Xml.Serialization;
using UnityEngine;
using WebSocketSharp;

/// <summary>
/// Room情報
/// </summary>
[Serializable]
public class PublicStatus
{
    /// <summary>
    /// プレイヤー名
    /// </summary>
    public string mUserName;
    /// <summary>
    /// リーダースキルのID
    /// </summary>
    public string mLeaderSkillId;
    /// <summary>
    /// インベントリID
    /// </summary>
    public int mInventoryIdLeader;
    /// <summary>
    /// レベル
    /// </summary>
    public int mLevelLeader;
    /// <summary>
    /// インベントリID
    /// </summary>
    public int mInventoryIdSub;
    /// <summary>
    /// レベル
    /// </summary>
    public int mLevelSub;
    /// <summary>
    /// パーティ合計攻撃力
    /// </summary>
    public int mAttackTotal;
    /// <summary>
    /// パーティ合計体力
    /// </summary>
    public int mHpTotal;

    /// <summary>
    /// ルームID
    /// </summary>
    public string mRoomId;
    /// <summary>
    /// サーバーIPアドレスまたはドメイン
    /// </summary>
    public string mHost;
    /// <summary>
    /// ポート番号
    /// </summary>
    public uint mPort;
    /// <summary>
    /// サーバーバージョン
    /// </summary>
    public string mServerVersion;
    /// <summary>
    /// パスワード
    /// </summary>
    public string mPass;
    /// <summary>
    /// デッキID
    /// </summary>
    public string mDeckId;
    /// <summary>
    /// ホストか？
    /// </summary>
    public bool mUserHost;
    /// <summary>
    /// フィルタリング用ID
    /// </summary>
    public uint mMatchingId;

    /// <summary>
    /// WebSocketのクランアント情報
    /// </summary>
    public Room mClient;

    /// <summary>
    /// Holds the partner IDs as one string rather than a list, so any splitting is up to the
    /// reader.
    /// </summary>
    public string mPartnerIds;
}

/// <summary>
/// Attaching this component to a lobby object makes sure it also carries an APEvent_Lobby_Coop
/// handler.
/// </summary>
public class IAPEvent_Lobby_Coop : AttachPrefabEvent_Base
{
    /// <summary>
    /// Adds the co-op lobby handler only when the object lacks one, so a second Awake on the same
    /// object, or a prefab that already carries it, never ends up with two handlers.
    /// </summary>
    private void Awake()
    {
        if (gameObject.GetComponent<APEvent_Lobby_Coop>() == null)
        {
            gameObject.AddComponent<APEvent_Lobby_Coop>();
        }
    }

    /// <summary>
    /// Holds the setting assigned to this lobby event.
    /// </summary>
    public ISetting currentdata;
}
