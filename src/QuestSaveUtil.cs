/*
 * Declares the quest save-data shapes: a shared version constant, a snapshot of battle state
 * (BreakParamSaveData) and a small record holding player and enemy setting strings, the stage
 * scene name and friend information. Both records implement ISavedata and carry their own settable
 * version. Most members are auto-properties, but mRandomSeed is a plain public field.
 */
using System.Collections.Generic;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

public class QuestSaveUtil
{
	/// <summary>
	/// Holds the value 1. The version properties of the save classes below are separate settable
	/// ints.
	/// </summary>
	public static readonly int current_version = 1;
}

public class BreakParamSaveData : ISavedata
{
	public long		mRandomSeed;									// 乱数シード

	public int		version { get; set; }
	public int 		firstGameStart { get; set; }
	public int  	mapId { get; set; }                             // マップID
	public int  	partId { get; set; }                            // パートID
	public int 		questId { get; set;}                            // クエストID
	public int[]	ScoreRank { get; set; }							// リミットスコアのランク
	
	//プレイヤー
	public float	PLHitPoint { get; set; }						// プレイヤーのHP
	public int		PLFeverPoint { get; set; }						// フィーバーポイント
	
	//味方
	public int[]	EntryIdx { get; set; }							// オーダーリストと管理用ID
	public int[]	AttackIdx { get; set; }							// アタックリストと管理用ID
	public int[]	DeckIdx { get; set; }							// デッキリストと管理用ID
	public int[]	PlayerPosIdx { get; set; }						// プレイヤーのポジションインデックス
	public Vector3[]	PlayerPos { get; set; }							// プレイヤーの座標
	public int[]	PlayerLife { get; set; }						// プレイヤーのHP
	public int[]	PlayerSPSkillKeepTurn { get; set; }				// SPスキルの残りターン
	public bool[]	PlayerIsUseSPSkill { get; set; }				// SPスキルを使用していたか
	public int[]	PlayerCondition { get; set; }					// 状態異常
	public int[]	PlayerConditionTurn { get; set; }				// 状態異常の残りターン
	public List<CharaStatus> PlayerBufList { get; set; }					// バフリスト
	/// <summary>
	/// Each element holds its own buff list, alongside the single list above.
	/// </summary>
	public List<CharaStatus>[] PlayerBufListArray { get; set; }			// バフリスト配列
	
	//敵
	public Vector3[]	EnemyPos { get; set; }							// 敵の座標
	public Quaternion[]	EnemyDir { get; set; }							// 敵の方向
	public int[]	EnemyLife { get; set; }							// 敵の現在のLife配列
	public int[]	EnemyAtkCount { get; set; }						// 敵の攻撃回数
	public int[]	EnemyCondition { get; set; }					// 状態異常
	public int[]	EnemyConditionTurn { get; set; }				// 状態異常の残りターン
	public List<CharaStatus> EnemyBufList { get; set; }					// バフリスト
	public List<CharaStatus>[] EnemyBufListArray { get; set; }			// バフリスト配列
	public int[]	EnemyNowAIType { get; set; }					// 敵AI行動決定パターン
	public int[]	EnemyNowMoveType { get; set; }					// 敵の移動経路タイプ
	public int[]	EnemyNowAtkType { get; set; }					// 敵の攻撃経路タイプ
	
	//フロー管理
	public bool		IsPlayBattle { get; set; }						// バトル中かフラグ
	public string	PlCtrlName { get; set; }						// プレイヤー操作キャラクタ名
	public int		PlTurnNum { get; set; }							// プレイヤーのターンで行動した回数
	public int		AttackResult { get; set; }						// 攻撃結果
	public int		DefenceResult { get; set; }						// 防御結果
	public int		TotalGivenDmg { get; set; }						// 与えたダメージ※プレイヤー用
	public int		TotalRecevDmg { get; set; }						// 受けたダメージ※敵用
	public string[]	KillEmDataNameList { get; set; }				// 倒した敵の名前配列
	public int[]	KillEmDataMoneyList { get; set; }				// 倒した敵のお金配列
	public int[]	KillEmDataTreasureKindList { get; set; }		// 倒した敵の宝箱タイプ配列
	public int[]	KillEmDataDeadWaveList { get; set; }			// 倒した敵の倒されたWAVE配列
	public int		WaveNum { get; set; }							//現在のWave情報

	// ヘルプ情報予約用

	public int reserve_category { get; set; }                   // ヘルプカテゴリーの予約情報
	public string reserve_page { get; set; }                    // ヘルプページの予約情報
	public string reserve_spot { get; set; }                    // ヘルプスポットの予約情報

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Value members are copied, but each array and List in
    /// the clone is the same object as in the original, so changing an element through either one
    /// changes both.
    /// </summary>
    public BreakParamSaveData Clone()
    {
        return (BreakParamSaveData)MemberwiseClone();
    }
    /// <summary>
    /// One buff entry: a status value, a remaining-turn count and a rate.
    /// </summary>
    public class CharaStatus{
		public int mBufStatus;
		public int mBufTurn;
		public float mBufRate;
	}
}

public class ReturnQuestSaveData : ISavedata
{
	public int version { get; set; }
	/// <summary>
	/// Player and enemy settings are kept as plain strings.
	/// </summary>
	public string PlayerSetting	{ get; set; }	// プレイヤーの設定
	public string EnemySetting { get; set; }	// 敵の設定
	public string StageName { get; set; }		// マップシーン名
	public QuestCooper Friend{ get; set; }		// クーパー情報
}
