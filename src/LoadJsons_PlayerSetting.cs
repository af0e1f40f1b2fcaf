/*
 * Defines a settings row type, a loader bound to it, and a static getter over the row named
 * "common". LoadJsons_PlayerSetting only fixes ILoadJsonUserDefault's type argument to
 * PlayerSetting. PlayerSetting keeps each value in a public property; the first ten are
 * auto-properties without defaults, and the rest sit on private fields whose initializers supply
 * the value used until a setter runs. PlayersettingGetter fetches the "common" row through
 * ISettingGetter<JsonData,PlayerSetting>.table on every read and exposes three of its values,
 * writing a fallback friend name into the row when it finds null.
 */
using System;

using UnityEngine;
using LitJson;

/// <summary>
/// Declares nothing of its own; all loading of PlayerSetting rows is ILoadJsonUserDefault's work.
/// </summary>
public class LoadJsons_PlayerSetting : ILoadJsonUserDefault<PlayerSetting>
{

}

/// <summary>
/// Settings for one player character, read from a table row.
/// </summary>
[Serializable]
public class PlayerSetting : ISetting
{
	/// <summary>
	/// Public and parameterless, so a PlayerSetting can be created empty and filled through its
	/// setters; until then every value is its default.
	/// </summary>
	public PlayerSetting(){}
	/// <summary>
	/// These ten auto-properties have no initializers: a row that never sets them leaves 0, 0.0,
	/// false or null, unlike the field-backed properties below.
	/// </summary>
	public	int			hitpoint			{ get ; set ; }	//0	HP数値	数値
	public	int			movepoint			{ get ; set ; }	//1	移動力	数値
	public	int			attackpoint			{ get ; set ; }	//2	攻撃力	数値
	/// <summary>
	/// actionstyles and actionrates stay unparsed strings; nothing in this class splits them or
	/// compares their entry counts.
	/// </summary>
	public	string		actionstyles		{ get ; set ; }	//3	行動種別	[ move ,attack]
	public	string		actionrates			{ get ; set ; }	//4	行動率	（行動種別の要素数と同じ）
	public	double		radius				{ get ; set ; }	//5	当たり判定サイズ	数値	1.0
	public	double		death_waittime		{ get ; set ; }	//6	死亡演出待ち時間	数値	3.0
	public	string		fx_death			{ get ; set ; }	//7	死亡演出ID	文字列	'fx_001'
	public	string		assetbundle			{ get ; set ; }	//8	アセットバンドル	文字列	'unit'
	public	bool		mbEvent				{ get ; set ; }	//イベントキャラクターならtrue

	/// <summary>
	/// leaderName and friendName start as string.Empty, not null, unless a setter stores null.
	/// </summary>
	private string		mLeaderName = string.Empty								;	public string leaderName { get{ return mLeaderName; } set{ mLeaderName = value; } }
	private string		mFriendName = string.Empty								;	public string friendName { get{ return mFriendName; } set{ mFriendName = value; } }
	/// <summary>
	/// Stored as text with three comma-separated components; "1,1,1" means unscaled.
	/// </summary>
	private string		mScale = "1,1,1"										;	public string scale { get{ return mScale; } set{ mScale = value; } }	//5	スケール値	0.1,1.0,1.0
	/// <summary>
	/// With no row values, attack reads 300 and defence 100.
	/// </summary>
	private float		mAttack		= 300f										;	public float attack	 { get{ return mAttack	  ; } set{ mAttack	  = value;} }	//10	基礎攻撃力	数値
	private float		mDefence	= 100f										;	public float defence { get{ return mDefence	  ; } set{ mDefence	  = value;} }	//11	基礎防御力	数値
	/// <summary>
	/// Kill power falls back to 1500 when the row has no value.
	/// </summary>
	private float		mKillPower	= 1500f										;	public float killPower{ get{ return mKillPower ; } set{ mKillPower = value;} }
	/// <summary>
	/// Both defaults are negative, -2 for accel and -4 for accelSecond, while speedMax starts at
	/// 20.
	/// </summary>
	private float		mAccel		= -2f										;	public float accel		{ get{ return mAccel		; } set{ mAccel		= value;} }	//12	慣性	数値	(5,20,5,20)
	private float		mAccelSecond= -4f										;	public float accelSecond{ get{ return mAccelSecond	; } set{ mAccelSecond	= value;} }	//13	慣性	数値	(5,20,5,20)
	private float		mSpeedMax	= 20f										;	public float speedMax	{ get{ return mSpeedMax		; } set{ mSpeedMax		= value;} }	//14	歩き速さ(m/s)	0	3
	/// <summary>
	/// This is a multiplier on speedMax. With the defaults, 20 * 1.5 gives 30.
	/// </summary>
	private float		mSpeedMaxCoefficient=1.5f								;	public float speedMaxCoefficient{ get{ return mSpeedMaxCoefficient; } set{ mSpeedMaxCoefficient = value;} }//15	走り速さ(m/s)	0	10
	/// <summary>
	/// These bonuses are percentages and default to 0, which means no bonus.
	/// </summary>
	private float		mAddAttack = 0f											;	public float addAttack { get{ return mAddAttack; } set{ mAddAttack = value; } }	//16	攻撃力加算値(%表示)	0.0f
	private float		mAddSpeed = 0f											;	public float addSpeed { get{ return mAddSpeed; } set{ mAddSpeed = value; } }	//17	移動力加算値(%表示)	0.0f
	private float		mAddRecovery = 0f										;	public float addRecovery { get{ return mAddRecovery; } set{ mAddRecovery = value; } }	//18	回復力加算値(%表示)	0.0f
	private string		mSex = string.Empty										;	public string sex		{ get{ return mSex		; } set{ mSex		= value; } }	//20	性別	[ man ,woman]	men
	private int			mLevel = 0												;	public int level		{ get{ return mLevel		; } set{ mLevel		= value; } }	//21　Level
	private string		mChrName = string.Empty									;	public string chrName	{ get{ return mChrName	; } set{ mChrName	= value; } }
	private string		mChrType = string.Empty									;	public string chrType	{ get{ return mChrType	; } set{ mChrType	= value; } }	//22	キャラクター登場種別	Chrtype:ホムラ
	/// <summary>
	/// chrKind, element, attacktype, personality and chara_rare are plain ints defaulting to 0;
	/// this class gives their values no names or range checks.
	/// </summary>
	private int			mChrKind = 0											;	public int chrKind		{ get{ return mChrKind	; } set{ mChrKind	= value; } }
	private int			mElement = 0											;	public int element		{ get{ return mElement	; } set{ mElement	= value; } }	//17	属性	数値	火
	private int			mAttackType = 0											;	public int attacktype	{ get{ return mAttackType	; } set{ mAttackType	= value; } }	//18	攻撃タイプ	数値	脱､斬､突､銃
	private int			mPersonality = 0										;	public int personality	{ get{ return mPersonality	; } set{ mPersonality	= value; } }	//19	性格	数値	アッパー
	private int			mRare = 0												;	public int chara_rare	{ get{ return mRare	; 		} set{ mRare	= value; } }
	/// <summary>
	/// "sp_skill_none" marks an empty skill slot. The leader skill defaults to an empty string
	/// instead.
	/// </summary>
	private string		mSPSkillID = "sp_skill_none"							;	public string spSkillID{get{ return mSPSkillID	; }set{ mSPSkillID	 = value;  } }	//50	SPスキルID	文字列	sp_skill_none
	private int			mSkillLevel = 0											;	public int skillLevel	{ get{ return mSkillLevel	; } set{ mSkillLevel	= value; } }
	private string		mLeaderSkillID = string.Empty							;	public string leaderSkillID{get{ return mLeaderSkillID	; }set{ mLeaderSkillID	 = value;  } }	//51	リーダースキルID	文字列	sp_skill_none
	/// <summary>
	/// acSkillID also starts as "sp_skill_none", so only leaderSkillID and treasureKindID among the
	/// IDs start empty.
	/// </summary>
	private string		mACSkillID = "sp_skill_none"							;	public string acSkillID{get{ return mACSkillID	; }set{ mACSkillID	 = value;  } }	//52	ACスキルID	文字列	sp_skill_none
	private string		mTreasureKindID = string.Empty							;	public string treasureKindID{get{ return mTreasureKindID	; }set{ mTreasureKindID	 = value;  } }
	private string		mCharaWord00 = "せりふ"									;	public string charaword00	{ get{ return mCharaWord00	; } set{ mCharaWord00	= value; } }	//53	レベルアップ
	private string		mCharaWord01 = "せりふ"									;	public string charaWord00	{ get{ return mCharaWord00	; } set{ mCharaWord00	= value; } }	//53	レベルアップ
	private string		mCharaWord02 = "せりふ"									;	public string charaWord01	{ get{ return mCharaWord01	; } set{ mCharaWord01	= value; } }	//54	ステージクリア
	private string		mCharaVoice00 = "せりふ"								;	public string charaWord02	{ get{ return mCharaWord02	; } set{ mCharaWord02	= value; } }	//55	被ダメージ中
	public string charaVoice00	{ get{ return mCharaVoice00	; } set{ mCharaVoice00	= value; } }


	/// <summary>
	/// Another name for mbEvent. Reading and writing either one changes the same value.
	/// </summary>
	public bool	isEvent	
	{
		get {return mbEvent; }
		set {       mbEvent = value; }
	}
}

/// <summary>
/// Static access to values of the row keyed "common"; only hitpoint, leaderName and friendName are
/// exposed.
/// </summary>
public class PlayersettingGetter : ISettingGetter<PlayerSetting>
{
	/// <summary>
	/// Every access looks up the "common" row again; nothing is cached.
	/// </summary>
	static private PlayerSetting common	{	get { return ISettingGetter<JsonData,PlayerSetting>.table("common");}}

	static public int			hitpoint
	{
		// Reads 0 when the common row never set hitpoint, since that auto-property has no
		// initializer.
		get { return common.hitpoint;}
	}

	static public string		leaderName	
	{
		// No fallback here: an unset leaderName reads as string.Empty.
		get { return common.leaderName;}
	}

	static public string		friendName	
	{
		get {
			// Check, write and return each go through common, so each is a separate
			// table("common") lookup. A null name is replaced by "Player11" in the row; an empty
			// string is returned as it is.
			if(common.friendName == null)
			{
				common.friendName = "Player11";
			}
			return common.friendName;
		}
	}

}
