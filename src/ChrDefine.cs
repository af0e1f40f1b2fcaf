/*
 * Gathers the character-side constants of the battle code into one class. It holds tag and type
 * strings, colour and timing values, and lookup tables that map attack types, elements, special
 * skills, conditions, statuses and item types to asset names, sounds, frame counts, trigger
 * timings, scopes and genres. It also holds two joint path tables, the bit masks of a set of
 * 32-bit flag words, and the enums that key all of these. Each table is a private static
 * Dictionary read through a one-line getter that indexes it directly, so an enum value without a
 * row throws KeyNotFoundException rather than returning a default. No member of the class writes
 * to a table after initialisation. Several lookups chain: an item type gives an attack type, which
 * then keys the effect and sound tables.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, const or a nested type, so callers reach everything through the class
/// name and no member holds per-character state. C# runs static field initialisers once, in the
/// order they appear, before the class is first used, so each table is complete by the time any
/// getter reads it.
/// </summary>
public class ChrDefine
{

	// タグ定義
	public const string TAG_PLAYER = "Players";
	public const string TAG_ENEMY = "Enemys";
	public const string TAG_WALL = "Wall";
	public const string TAG_ITEM = "Items";
    public const string TAG_ATKPOWER = "AtkPower";

    // プレイヤーキャラクター種別
    public const string PLTYPE_PLAYER = "player";
	/// <summary>
	/// These lower-case type names are separate from the tags above. PLTYPE_PLAYER is "player"
	/// while TAG_PLAYER is "Players", so a value from one set never equals a value from the other.
	/// </summary>
	public const string PLTYPE_SUPPORT = "support";
	public const string PLTYPE_ITEM = "item";

    // 色のパラメータ
    public const float COLOR_CHANGE_TIME = 0.06f;
	/// <summary>
	/// DELAY_TIME (0.13) is a little more than twice COLOR_CHANGE_TIME (0.06); both are bare floats
	/// with no unit attached here.
	/// </summary>
	public const float DELAY_TIME = 0.13f;
	/// <summary>
	/// The three damage factors rise from 0.8 through 1.0 to 1.5, so NORMAL_DMG is the neutral one.
	/// Used as multipliers on a value of 100, they would give 80, 100 and 150 in that order.
	/// </summary>
	public const float STRONG_DMG = 0.8f;
	public const float NORMAL_DMG = 1.0f;
	public const float WEAK_DMG = 1.5f;

    // 色
    public static readonly Color32 COLOR_SPIRIT = new Color32(255, 60, 0, 255);         // 心
    /// <summary>
    /// Color32 channels are bytes, so each component is 0 to 255, and alpha 255 is fully opaque.
    /// GetPropertyColor hands out COLOR_SPIRIT, COLOR_SKILL and COLOR_BODY for the elements SPIRIT,
    /// SKILL and BODY.
    /// </summary>
    public static readonly Color32 COLOR_SKILL = new Color32(70, 210, 255, 255);        // 技
	public static readonly Color32 COLOR_BODY = new Color32(55, 240, 70, 255);          // 体


    // 攻撃種類別エフェクト
    static Dictionary<ChrDefine.eAttackType, string> mAttackTypeEftDict = new Dictionary<eAttackType, string>()
	{
		{ eAttackType.NONE,			 "eff_cm_0006_00" },
		{ eAttackType.KNIFE,		 "eff_cm_0000_00" },
		{ eAttackType.GUN,           "eff_cm_0001_00" },
		{ eAttackType.BOMB,          "eff_cm_0002_00" },
		{ eAttackType.CHEMICAL,      "eff_cm_0003_00" },
		{ eAttackType.TRAP,          "eff_cm_0004_00" },
		{ eAttackType.HEAL,          "eff_cm_0005_00" },
        { eAttackType.WATER,         "eff_cm_0020_00" }
    };

    // 攻撃種類別エフェクト（クリティカル時）
    static Dictionary<ChrDefine.eAttackType, string> mAttackTypeStrongEftDict = new Dictionary<eAttackType, string>()
	{
		{ eAttackType.NONE,			 "eff_cm_0016_00" },
		{ eAttackType.KNIFE,		 "eff_cm_0010_00" },
		{ eAttackType.GUN,           "eff_cm_0011_00" },
		{ eAttackType.BOMB,          "eff_cm_0012_00" },
		{ eAttackType.CHEMICAL,      "eff_cm_0013_00" },
		{ eAttackType.TRAP,          "eff_cm_0014_00" },
		{ eAttackType.HEAL,          "eff_cm_0015_00" },
        { eAttackType.WATER,         "eff_cm_0020_00" }

    };

    // 攻撃種類別サウンド
    static Dictionary<ChrDefine.eAttackType, string> mAttackSEDict = new Dictionary<eAttackType, string>()
	{
		{ eAttackType.NONE,			"se_attack_01" },
		{ eAttackType.KNIFE,		"se_attack_02" },
        { eAttackType.GUN,          "se_attack_03" },
        { eAttackType.BOMB,         "se_attack_05" },
        { eAttackType.CHEMICAL,     "se_attack_06" },
        { eAttackType.TRAP,         "se_attack_07" },
        { eAttackType.HEAL,         "se_attack_08" },
        { eAttackType.WATER,        "se_attack_01" }

    };

    // 共通チームスキル用エフェクトの取得
    static Dictionary<ChrDefine.eAttackType, string> mTeamSkillCmnEftDict = new Dictionary<eAttackType, string>() {
        { eAttackType.NONE,         "eff_cm_2506_00" },
        { eAttackType.KNIFE,	    "eff_cm_2500_00" },
        { eAttackType.GUN,          "eff_cm_2501_00" },
        { eAttackType.BOMB,         "eff_cm_2502_00" },
        { eAttackType.CHEMICAL,     "eff_cm_2503_00" },
        { eAttackType.TRAP,         "eff_cm_2504_00" },
		{ eAttackType.HEAL,         "eff_cm_2505_00" },
        { eAttackType.WATER,        "eff_cm_2520_00" }

    };

    // 共通チームスキル用エフェクトの終了フレーム数
    static Dictionary<ChrDefine.eAttackType, int> mCmnTeamSkillFrameDict = new Dictionary<eAttackType, int>() {
        { eAttackType.NONE,         3 },
        { eAttackType.KNIFE,	    4 },
        { eAttackType.GUN,          3 },
        { eAttackType.BOMB,         4 },
        { eAttackType.CHEMICAL,     4 },
        { eAttackType.TRAP,         4 },
        { eAttackType.HEAL,         0 },
        { eAttackType.WATER,        3 }
    };

    // 共通チームスキル用のエフェクトの範囲
    static Dictionary<ChrDefine.eAttackType, Vector2> mCmnTeamSkillEftRangeDict = new Dictionary<eAttackType, Vector2>() {
        { eAttackType.NONE,         new Vector2( -7.0f,  7.5f ) },
        { eAttackType.KNIFE,	    new Vector2( -7.0f,  7.5f ) },
        { eAttackType.GUN,          new Vector2( -5.5f,  7.0f ) },
        { eAttackType.BOMB,         new Vector2( -7.0f,  7.5f ) },
        { eAttackType.CHEMICAL,     new Vector2( -7.0f,  7.5f ) },
        { eAttackType.TRAP,         new Vector2( -7.0f,  7.5f ) },
        { eAttackType.WATER,        new Vector2( -6.0f,  6.5f ) }
    };

	// 攻撃種類別アイコン
	static Dictionary<ChrDefine.eAttackType, string> mAttackTypeIconDict = new Dictionary<eAttackType, string>()
	{
         { eAttackType.KNIFE,		"type_knife" },
		 { eAttackType.GUN,          "type_gun" },
		 { eAttackType.BOMB,         "type_bomb" },
		 { eAttackType.CHEMICAL,     "type_poison" },
		 { eAttackType.TRAP,         "type_trap" },
		 { eAttackType.HEAL,         "type_recovery" },
    };

	// 属性ごとのアイコンのテクスチャ名
	static Dictionary<ChrDefine.eElement, string> mElementTypeIconDict = new Dictionary<eElement, string>()
	{
		 { eElement.SPIRIT,    "Properties_sin" },
		 { eElement.SKILL,     "Properties_gi" },
		 { eElement.BODY,      "Properties_tai" },
	};



    // 属性ごとのエフェクト
    static Dictionary<ChrDefine.eElement, string> mElementTypeEftDict = new Dictionary<eElement, string>() {
        { eElement.SPIRIT,    "eff_cm_0030_00" },
        { eElement.SKILL,     "eff_cm_0032_00" },
        { eElement.BODY,      "eff_cm_0031_00" },
    };

    // 属性ごとのエフェクト（クリティカル時）
    static Dictionary<ChrDefine.eElement, string> mElementTypeStrongEftDict = new Dictionary<eElement, string>() {
        { eElement.SPIRIT,    "eff_cm_0040_00" },
        { eElement.SKILL,     "eff_cm_0042_00" },
        { eElement.BODY,      "eff_cm_0041_00" },
    };


    #region SPSkill

    // スキルエフェクトの攻撃種類
    static readonly Dictionary<ChrDefine.eSPSkill, ChrDefine.eAttackType> mSkillEftTypeDict = new Dictionary<ChrDefine.eSPSkill, ChrDefine.eAttackType>() {
		{ eSPSkill.DMG_NORMAL,			    ChrDefine.eAttackType.NONE },
		{ eSPSkill.DMG_KNIFE,				ChrDefine.eAttackType.KNIFE },
		{ eSPSkill.DMG_GUN,					ChrDefine.eAttackType.GUN },
		{ eSPSkill.DMG_BOMB,				ChrDefine.eAttackType.BOMB },
		{ eSPSkill.DMG_CHEMICAL,			ChrDefine.eAttackType.CHEMICAL },
		{ eSPSkill.DMG_TRAP,				ChrDefine.eAttackType.TRAP },
		{ eSPSkill.DMG_ALL_NORMAL,		    ChrDefine.eAttackType.NONE	},
		{ eSPSkill.DMG_ALL_KNIFE,		    ChrDefine.eAttackType.KNIFE 	},
		{ eSPSkill.DMG_ALL_GUN,			    ChrDefine.eAttackType.GUN	},
		{ eSPSkill.DMG_ALL_BOMB,			ChrDefine.eAttackType.BOMB	},
		{ eSPSkill.DMG_ALL_CHEMICAL,		ChrDefine.eAttackType.CHEMICAL },
		{ eSPSkill.DMG_ALL_TRAP,			ChrDefine.eAttackType.TRAP },
        { eSPSkill.DMG_GUN_HORIZON,         ChrDefine.eAttackType.GUN },
        { eSPSkill.DMG_GUN_VERTICAL,        ChrDefine.eAttackType.GUN },
        { eSPSkill.DMG_BOMB_CIRCLE,         ChrDefine.eAttackType.BOMB }
    };

    // スキルの示す条件
    static readonly Dictionary<ChrDefine.eSPSkill, ChrDefine.eCondition> mSkillConditionDict = new Dictionary<ChrDefine.eSPSkill, ChrDefine.eCondition>() {
		{ eSPSkill.CON_POISON,		eCondition.POISON },
        { eSPSkill.CON_PARALYSIS,	eCondition.PARALYSIS },
		{ eSPSkill.CON_BIND,		eCondition.BIND },
	};

    // SPスキルのトリガーテーブル
    static readonly Dictionary<ChrDefine.eSPSkill, ChrDefine.eSPSkillTrg> mSPSkillTblDict = new Dictionary<ChrDefine.eSPSkill, ChrDefine.eSPSkillTrg>() {
		{ eSPSkill.NONE,                        eSPSkillTrg.NONE },
		{ eSPSkill.DMG_NORMAL,				    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_KNIFE,				    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_GUN,					    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_BOMB,				    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_CHEMICAL,			    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_TRAP,				    eSPSkillTrg.LATE },
		{ eSPSkill.HEAL,					    eSPSkillTrg.LATE },
		{ eSPSkill.HEAL_POINT,				    eSPSkillTrg.LATE },
		{ eSPSkill.HEAL_CONF,				    eSPSkillTrg.LATE },
		{ eSPSkill.CURE,					    eSPSkillTrg.LATE },
		{ eSPSkill.CON_POISON,			        eSPSkillTrg.LATE },
		{ eSPSkill.CON_PARALYSIS,		        eSPSkillTrg.LATE },
        { eSPSkill.CON_BIND,                    eSPSkillTrg.LATE },
        { eSPSkill.STATE_ATKUP,				    eSPSkillTrg.PRE },
		{ eSPSkill.STATE_ATKDOWN,			    eSPSkillTrg.LATE },
		{ eSPSkill.STATE_SPEEDUP,			    eSPSkillTrg.PRE },
		{ eSPSkill.STATE_SPEEDDOWN,		        eSPSkillTrg.LATE },
		{ eSPSkill.STATE_ALLUP,				    eSPSkillTrg.PRE },
		{ eSPSkill.STATE_ALLDOWN,			    eSPSkillTrg.LATE },
		{ eSPSkill.DMG_ALL_NORMAL,		        eSPSkillTrg.NOW	},
		{ eSPSkill.DMG_ALL_KNIFE,		        eSPSkillTrg.NOW	},
		{ eSPSkill.DMG_ALL_GUN,			        eSPSkillTrg.NOW	},
		{ eSPSkill.DMG_ALL_BOMB,			    eSPSkillTrg.NOW	},
		{ eSPSkill.DMG_ALL_CHEMICAL,		    eSPSkillTrg.NOW	},
		{ eSPSkill.DMG_ALL_TRAP,			    eSPSkillTrg.NOW	},
		{ eSPSkill.STATE_ATKUP_ALL,			    eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_SPIRIT,	    eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_SKILL,		eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_BODY,		eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_KNIFE,		eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_GUN,		    eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_BOMB,		eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_CHEMICAL,	eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_TRAP,		eSPSkillTrg.PRE	},
		{ eSPSkill.STATE_ATKUP_ALL_HEAL,		eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL,		    eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL,		    eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_SPIRIT,eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_SKILL,	eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_BODY,  eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_KNIFE,	eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_GUN,	eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_BOMB,	eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_CHEMICAL,	eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_TRAP,		eSPSkillTrg.PRE	},
		{ eSPSkill.ABSOLUTE_CRITICAL_ALL_HEAL,		eSPSkillTrg.PRE	},
		{ eSPSkill.PLAYER_STATE_DMG_CUT_ALL_TURN,   eSPSkillTrg.PRE	},
		{ eSPSkill.PLAYER_STATE_DMG_CUT_ALL_CNT,    eSPSkillTrg.PRE	},
		{ eSPSkill.ITEM_CREATE_KNIFE,				eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_GUN,				    eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_BOMB,				eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_CHEMICAL,			eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_TRAP,				eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_HEAL,				eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_BOOK,				eSPSkillTrg.LATE	},
		{ eSPSkill.ITEM_CREATE_PUDDLE,			    eSPSkillTrg.LATE	},
		{ eSPSkill.DMG_GUN_HORIZON,				    eSPSkillTrg.LATE	},
		{ eSPSkill.DMG_GUN_VERTICAL,				eSPSkillTrg.LATE	},
		{ eSPSkill.DMG_BOMB_CIRCLE,				    eSPSkillTrg.LATE	},
        { eSPSkill.CURE_POISON_ENCLOSE,				eSPSkillTrg.PRE     },
        { eSPSkill.START_COMBO_PLUS,                eSPSkillTrg.PRE     },
        { eSPSkill.FEVER_POINT_UP,               eSPSkillTrg.PRE     }
    };

    // SPスキルの対象人数のテーブル
    static readonly Dictionary<ChrDefine.eSPSkill, ChrDefine.eSkillScope> mSPSkillScopeDict = new Dictionary<ChrDefine.eSPSkill, ChrDefine.eSkillScope>() {
        { eSPSkill.DMG_NORMAL,			    ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_KNIFE,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_GUN,					ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_BOMB,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_CHEMICAL,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_TRAP,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.HEAL,                    ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.HEAL_POINT,              ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.HEAL_CONF,               ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.CURE,                    ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.CON_POISON,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.CON_PARALYSIS,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.CON_BIND,                ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_ATKUP,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_ATKDOWN,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_SPEEDUP,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_SPEEDDOWN,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_ALLUP,				ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.STATE_ALLDOWN,			ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.DMG_ALL_NORMAL,		    ChrDefine.eSkillScope.ALL	},
        { eSPSkill.DMG_ALL_KNIFE,		    ChrDefine.eSkillScope.ALL	},
        { eSPSkill.DMG_ALL_GUN,			    ChrDefine.eSkillScope.ALL	},
        { eSPSkill.DMG_ALL_BOMB,			ChrDefine.eSkillScope.ALL	},
        { eSPSkill.DMG_ALL_CHEMICAL,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.DMG_ALL_TRAP,			ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL,			ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_SPIRIT,	ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_SKILL,	ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_BODY,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_KNIFE,	ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_GUN,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_BOMB,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_CHEMICAL,ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_TRAP,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.STATE_ATKUP_ALL_HEAL,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL,		ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL,				ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_SPIRIT,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_SKILL,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_BODY,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_KNIFE,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_GUN,			ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_BOMB,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_CHEMICAL,ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_TRAP,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_HEAL,		ChrDefine.eSkillScope.ALL	},
        { eSPSkill.PLAYER_STATE_DMG_CUT_ALL_TURN,   ChrDefine.eSkillScope.ALL	},
        { eSPSkill.PLAYER_STATE_DMG_CUT_ALL_CNT,    ChrDefine.eSkillScope.ALL	},
        { eSPSkill.ITEM_CREATE_KNIFE,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_GUN,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_BOMB,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_CHEMICAL,			ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_TRAP,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_HEAL,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_BOOK,				ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.ITEM_CREATE_PUDDLE,         ChrDefine.eSkillScope.SIMPLE	},
        { eSPSkill.DMG_GUN_HORIZON,				ChrDefine.eSkillScope.GROUP	},
        { eSPSkill.DMG_GUN_VERTICAL,				ChrDefine.eSkillScope.GROUP	},
        { eSPSkill.DMG_BOMB_CIRCLE,				ChrDefine.eSkillScope.GROUP	},
        { eSPSkill.CURE_POISON_ENCLOSE,         ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.START_COMBO_PLUS,            ChrDefine.eSkillScope.SIMPLE },
        { eSPSkill.FEVER_POINT_UP,            ChrDefine.eSkillScope.SIMPLE }
    };

    // SPスキルのジャンル
    static readonly Dictionary<ChrDefine.eSPSkill, ChrDefine.eSkillGenre> mSPSkillGenreDict = new Dictionary<ChrDefine.eSPSkill, ChrDefine.eSkillGenre>() {
        { eSPSkill.DMG_NORMAL,                              ChrDefine.eSkillGenre.DMG },
        { eSPSkill.DMG_KNIFE,                               ChrDefine.eSkillGenre.DMG },
        { eSPSkill.DMG_GUN,                                 ChrDefine.eSkillGenre.DMG },
        { eSPSkill.DMG_BOMB,                                ChrDefine.eSkillGenre.DMG },
        { eSPSkill.DMG_CHEMICAL,                            ChrDefine.eSkillGenre.DMG },
        { eSPSkill.DMG_TRAP,                                ChrDefine.eSkillGenre.DMG },
        { eSPSkill.HEAL,                                    ChrDefine.eSkillGenre.HEAL },
        { eSPSkill.HEAL_POINT,                              ChrDefine.eSkillGenre.HEAL },
        { eSPSkill.HEAL_CONF,                               ChrDefine.eSkillGenre.HEAL },
        { eSPSkill.CURE,                                    ChrDefine.eSkillGenre.CURE },
        { eSPSkill.CON_POISON,                              ChrDefine.eSkillGenre.CONDITION },
        { eSPSkill.CON_PARALYSIS,                           ChrDefine.eSkillGenre.CONDITION },
        { eSPSkill.CON_BIND,                                ChrDefine.eSkillGenre.CONDITION },
        { eSPSkill.STATE_ATKUP,                             ChrDefine.eSkillGenre.STATE },
        { eSPSkill.STATE_ATKDOWN,                           ChrDefine.eSkillGenre.STATE },
        { eSPSkill.STATE_SPEEDUP,                           ChrDefine.eSkillGenre.STATE },
        { eSPSkill.STATE_SPEEDDOWN,                         ChrDefine.eSkillGenre.STATE },
        { eSPSkill.STATE_ALLUP,                             ChrDefine.eSkillGenre.STATE },
        { eSPSkill.STATE_ALLDOWN,                           ChrDefine.eSkillGenre.STATE },
        { eSPSkill.DMG_ALL_NORMAL,		                    ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_ALL_KNIFE,		                    ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_ALL_GUN,			                    ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_ALL_BOMB,			                ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_ALL_CHEMICAL,		                ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_ALL_TRAP,			                ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.STATE_ATKUP_ALL,			                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_SPIRIT,	                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_SKILL,	                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_BODY,		            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_KNIFE,	                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_GUN,		                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_BOMB,		            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_CHEMICAL,                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_TRAP,		            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.STATE_ATKUP_ALL_HEAL,		            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL,	                    ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL,	                ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_SPIRIT,	        ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_SKILL,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_BODY,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_KNIFE,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_GUN,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_BOMB,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_CHEMICAL,          ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_TRAP,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ABSOLUTE_CRITICAL_ALL_HEAL,	            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.PLAYER_STATE_DMG_CUT_ALL_TURN,           ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.PLAYER_STATE_DMG_CUT_ALL_CNT,            ChrDefine.eSkillGenre.STATE	},
        { eSPSkill.ITEM_CREATE_KNIFE,			            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_GUN,			                ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_BOMB,			            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_CHEMICAL,		            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_TRAP,			            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_HEAL,			            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_BOOK,			            ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.ITEM_CREATE_PUDDLE,		                ChrDefine.eSkillGenre.ITEM_CREATE	},
        { eSPSkill.DMG_GUN_HORIZON,			                ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_GUN_VERTICAL,			            ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.DMG_BOMB_CIRCLE,			                ChrDefine.eSkillGenre.DMG	},
        { eSPSkill.CURE_POISON_ENCLOSE,                     ChrDefine.eSkillGenre.CURE },
        { eSPSkill.START_COMBO_PLUS,                        ChrDefine.eSkillGenre.OTHER },
        { eSPSkill.FEVER_POINT_UP,                        ChrDefine.eSkillGenre.OTHER }
    };

    // レアと判定する閾値
    public static readonly int RareThreshold = 3;



    #endregion

    // コンディションエフェクトの名前
    static readonly Dictionary<ChrDefine.eCondition, string> mConditionEftNameDict = new Dictionary<ChrDefine.eCondition, string>() {
		{ eCondition.POISON,		"eff_cm_0003_00" },
		{ eCondition.PARALYSIS,		"eff_cm_0006_00" },
		{ eCondition.BIND,			"eff_cm_0004_00" },
		{ eCondition.HIDE,			"eff_cm_3506_00" },
	};
	
	// コンディションエフェクトの名前（UI用）
	static readonly Dictionary<ChrDefine.eCondition, string> mConditionUIEftNameDict = new Dictionary<ChrDefine.eCondition, string>() {
		{ eCondition.BIND,			"eff_3D_0000" },
	};

    // ステータステクスチャ名
    static readonly Dictionary<ChrDefine.eStatus, string> mStatusTextureNameDict = new Dictionary<ChrDefine.eStatus, string>() {
		{ eStatus.ATK_UP,			"status_up_attack"},						// 攻撃力アップ
		{ eStatus.DEF_UP,			"status_up_attack"},						// 防御力アップ
		{ eStatus.ATK_DOWN,			"status_down_attack" },						// 攻撃力ダウン
		{ eStatus.SPEED_UP,			"status_up_speed" },						// スピードアップ
		{ eStatus.SPEED_DOWN,		"status_down_speed" },						// スピードダウン
	};

    // アイテム種別のモデル名
    static readonly Dictionary<ChrDefine.eItemType, string> mItemTypeDict = new Dictionary<eItemType, string>() {
		{ eItemType.KNIFE,		"item_0001" },
		{ eItemType.GRENADE,	"item_0003" },
		{ eItemType.AIRGUN,		"item_0002" },
		{ eItemType.POISON,		"item_0006" },
		{ eItemType.ROPE,		"item_0004" },
		{ eItemType.LUNCHBOX,	"item_0005" },
		{ eItemType.BOOK,		"item_0007" },
		{ eItemType.PUDDLE,		"item_0008" },
		{ eItemType.TV,		    "item_0009" },
	};

	// アイテム種別の効果側種別
    static readonly Dictionary<ChrDefine.eItemType, eAttackType> mItemEfcTypeDict = new Dictionary<eItemType, eAttackType>() {
		{ eItemType.KNIFE,		eAttackType.KNIFE },
		{ eItemType.GRENADE,	eAttackType.BOMB },
		{ eItemType.AIRGUN,		eAttackType.GUN },
		{ eItemType.POISON,		eAttackType.CHEMICAL },
		{ eItemType.ROPE,		eAttackType.TRAP },
		{ eItemType.LUNCHBOX,	eAttackType.HEAL },
		{ eItemType.BOOK,		eAttackType.NONE },
		{ eItemType.PUDDLE,		eAttackType.NONE },
		{ eItemType.TV,		    eAttackType.NONE },
	};

	// アイテム種別の実行（アイテム操作が必要になるか）
	static readonly Dictionary<ChrDefine.eItemType, bool> mExecItemTypeDict = new Dictionary<eItemType, bool>() {
		{ eItemType.KNIFE,		false },
		{ eItemType.GRENADE,	false },
		{ eItemType.AIRGUN,		false },
		{ eItemType.POISON,		false },
		{ eItemType.ROPE,		false },
		{ eItemType.LUNCHBOX,	true },
		{ eItemType.BOOK,		false },
		{ eItemType.PUDDLE,		false },
        { eItemType.TV,		    true },
	};

	// ターンボタンの色
	public static readonly Color32 TurnColNormal = new Color32 { g = 240, b = 255, a = 255} ;
	/// <summary>
	/// Object-initialiser syntax sets only the channels it names and leaves the rest at 0.
	/// TurnColNormal is therefore (r 0, g 240, b 255, a 255) and TurnColLast is (r 240, g 0, b 0, a
	/// 255); both are fully opaque.
	/// </summary>
	public static readonly Color32 TurnColLast = new Color32 { r = 240, a = 255 };


    /// <summary>
    /// Pairs a joint enum value with a slash-separated path. mJointTbl is an array of these placed
    /// at the joint's numeric value, and JointTbl depends on that placement.
    /// </summary>
    public class JointInfo
    {
        /// <summary>
        /// Kept alongside the path so JointTbl can confirm that the array slot it read really
        /// belongs to the requested joint.
        /// </summary>
        public ChrDefine.eJoint joint;
        /// <summary>
        /// The path runs from the top joint Y down to this joint, one step per slash-separated
        /// name, in the mJointTbl entries.
        /// </summary>
        public string jpath;

        /// <summary>
        /// Copies both arguments as given, with no checks on either.
        /// </summary>
        public JointInfo(ChrDefine.eJoint idx, string path)
        {
            joint = idx;
            jpath = path;
        }
    };

    // ジョイントパステーブル
    static Dictionary<string, string> mJointTblDict = new Dictionary<string, string>()
    {
            { "root",			        "root" },
            { "hip",			        "root/hip" },
            { "breast",			        "root/hip/breast" },
            { "L_harm",			        "root/hip/breast/L_harm" },
            { "L_hand",			        "root/hip/breast/L_harm/L_hand" },
            { "neck",			        "root/hip/breast/neck" },
            { "head",			        "root/hip/breast/neck/head" },
            { "R_harm",			        "root/hip/breast/R_harm" },
            { "R_hand",			        "root/hip/breast/R_harm/R_hand" },
            { "L_hleg",			        "root/hip/L_hleg" },
            { "L_foot",			        "root/hip/L_hleg/L_foot" },
            { "R_hleg",			        "root/hip/R_hleg" },
            { "R_foot",			        "root/hip/R_hleg/R_foot" },
    };

    /// <summary>
    /// Looks a joint up by its short name in mJointTblDict, a separate hierarchy rooted at root/hip
    /// rather than the Y/X/Z chain used by mJointTbl. Keys are case-sensitive strings:
    /// GetJointPath("head") returns root/hip/breast/neck/head, while "Head" or any name not in the
    /// table throws KeyNotFoundException.
    /// </summary>
    public static string GetJointPath(string joint) { return mJointTblDict[joint]; }


    /// <summary>
    /// Maps the three real elements to their colour constants through an if chain. NONE, INVALID or
    /// any other value matches no branch and gets the starting default back: a Color32 with all
    /// four channels at 0, which is fully transparent black.
    /// </summary>
    public static UnityEngine.Color32 GetPropertyColor(eElement _ele)
    {
        // Starting from the default struct gives the method something to return even when no
        // branch matches, so it never throws for an unexpected element.
        var _color = new UnityEngine.Color32();
        if (_ele == eElement.SPIRIT)
        {
            _color = COLOR_SPIRIT;
        }
        else if (_ele == eElement.SKILL)
        {
            _color = COLOR_SKILL;
        }
        else if (_ele == eElement.BODY)
        {
            _color = COLOR_BODY;
        }
        return _color;
    }


    // 攻撃種類別のエフェクト名を取得
    public static string GetAttackEftName(eAttackType AttackType) { return mAttackTypeEftDict[AttackType]; }

    // 攻撃種類別のクリティカル時のエフェクト名を取得
    public static string GetAttackStrongEftName(eAttackType AttackType) { return mAttackTypeStrongEftDict[AttackType]; }

    // 攻撃種類別のサウンド名を取得
    public static string GetAttackSEName(eAttackType AttackType) { return mAttackSEDict[AttackType]; }

    // 共通チームスキルのエフェクト名を取得
    public static string GetTeamSkillCmnEftName(eAttackType AttackType) { return mTeamSkillCmnEftDict[AttackType]; }

    // 共通チームスキルの演出終了フレーム数を取得
    public static int GetCmnTeamSkillFrame(eAttackType AttackType) { return mCmnTeamSkillFrameDict[AttackType]; }

    // 共通チームスキルのエフェクトの配置範囲を取得
    public static Vector2 GetCmnTeamSkillEftRange(eAttackType AttackType) { return mCmnTeamSkillEftRangeDict[AttackType]; }
    
    // 攻撃種類別のアイコン名を取得
    public static string GetAttackTypeIcon(eAttackType AttackType) { return mAttackTypeIconDict[AttackType]; }

    // 属性別のアイコン名を取得
    public static string GetElementTypeIcon(eElement ElementType) { return mElementTypeIconDict[ElementType]; }

    // 属性別のエフェクト名を取得
    public static string GetElementTypeEft(eElement ElementType) { return mElementTypeEftDict[ElementType]; }

    // 属性別のクリティカル時エフェクト名を取得
    public static string GetElementTypeStrongEft(eElement ElementType) { return mElementTypeStrongEftDict[ElementType]; }

    // スキルエフェクトの攻撃種類を取得
    public static eAttackType GetSkillEftType(eSPSkill _spskill) { return mSkillEftTypeDict[_spskill]; }

    // スキルの示す条件を取得
    public static eCondition GetSkillCondition(eSPSkill _spskill) { return mSkillConditionDict[_spskill]; }

    // SPスキルの発生フレーム取得
    public static ChrDefine.eSPSkillTrg GetSPSkillTrg(ChrDefine.eSPSkill skillType)
    {
        // Indexes the trigger table directly. It is the only skill table with a NONE row, which
        // yields eSPSkillTrg.NONE. DMG_WATER and CON_ALL_POISON have no row and throw
        // KeyNotFoundException. PRE goes to the UP state skills, every ATKUP_ALL and
        // ABSOLUTE_CRITICAL skill, both damage-cut skills and the last three skills. NOW goes only
        // to the six DMG_ALL_ skills, LATE goes to everything else, and no row uses MOVE.
        return mSPSkillTblDict[skillType];
    }

    // スキルの対象人数を取得
    public static ChrDefine.eSkillScope GetSPSkillScope(ChrDefine.eSPSkill skillType)
    {
        // NONE, DMG_WATER and CON_ALL_POISON have no row here and throw KeyNotFoundException.
        // Single-target damage, heal, cure, condition, state and item-creation skills are SIMPLE,
        // as are ABSOLUTE_CRITICAL and the last three skills. Every _ALL skill and both damage-cut
        // skills are ALL. The horizontal, vertical and circle attacks are GROUP. SELF,
        // ALL_ATTACKER and ALL_ENEMY never come out of this lookup.
        return mSPSkillScopeDict[skillType];
    }

    // スキルのジャンルを取得
    public static ChrDefine.eSkillGenre GetSPSkillGenre(ChrDefine.eSPSkill skillType)
    {
        // Throws KeyNotFoundException for NONE, DMG_WATER and CON_ALL_POISON, which have no genre
        // row.
        return mSPSkillGenreDict[skillType];
    }

    // コンディションエフェクト名を取得
    public static string GetConditionEftName(eCondition _condition) { return mConditionEftNameDict[_condition]; }

    // コンディションエフェクト名を取得（UI用）
    public static string GetConditionUIEftName(eCondition _condition) { return mConditionUIEftNameDict[_condition]; }

    // ステータステクスチャ名の取得
    public static string StatusTextureName(eStatus _status) { return mStatusTextureNameDict[_status]; }

    // アイテム種別ごとのプレハブ名の取得
    public static string GetItemPrefabName(ChrDefine.eItemType ItemType) { return mItemTypeDict[ItemType]; }

    // アイテム種別の効果種別の取得
    public static eAttackType GetItemEfcType(ChrDefine.eItemType ItemType) { return mItemEfcTypeDict[ItemType]; }

    // アイテム種別の実行（アイテム操作が必要か）の取得
    public static bool GetExecItemType(ChrDefine.eItemType ItemType) { return mExecItemTypeDict[ItemType]; }



    /// <summary>
    /// The array order must follow eJoint's numbering exactly, because JointTbl indexes it with the
    /// enum's int value. J_Y sits at 0 through J_FOOTR at 21, J_BASEMAX at 22 and J_WEAPON_0 at 23.
    /// The J_BASEMAX row keeps J_WEAPON_0 on slot 23. Dropping that row would leave 23 entries, and
    /// JointTbl(J_WEAPON_0) would then throw IndexOutOfRangeException.
    /// </summary>
    static JointInfo[] mJointTbl =                          // ジョイントテーブル
    {
            new JointInfo(eJoint.J_Y,			"Y"),
            new JointInfo(eJoint.J_X,			"Y/X"),
            new JointInfo(eJoint.J_Z,			"Y/X/Z"),
            new JointInfo(eJoint.J_HIP,			"Y/X/Z/hip"),
            new JointInfo(eJoint.J_WAIST,		"Y/X/Z/hip/waist"),
            new JointInfo(eJoint.J_BREAST,		"Y/X/Z/hip/waist/breast"),

            new JointInfo(eJoint.J_NECT,		"Y/X/Z/hip/waist/breast/neck"),
            new JointInfo(eJoint.J_HEAD,		"Y/X/Z/hip/waist/breast/neck/head"),

            new JointInfo(eJoint.J_SHOULL,		"Y/X/Z/hip/waist/breast/L_collar"),
            new JointInfo(eJoint.J_HARML,		"Y/X/Z/hip/waist/breast/L_collar/L_harm"),
            new JointInfo(eJoint.J_LARML,		"Y/X/Z/hip/waist/breast/L_collar/L_harm/L_larm"),
            new JointInfo(eJoint.J_HANDL,		"Y/X/Z/hip/waist/breast/L_collar/L_harm/L_larm/L_hand"),

            new JointInfo(eJoint.J_SHOULR,		"Y/X/Z/hip/waist/breast/R_collar"),
            new JointInfo(eJoint.J_HARMR,		"Y/X/Z/hip/waist/breast/R_collar/R_harm"),
            new JointInfo(eJoint.J_LARMR,		"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm"),
            new JointInfo(eJoint.J_HANDR,		"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm/R_hand"),

            new JointInfo(eJoint.J_HLEGL,		"Y/X/Z/hip/L_hleg"),
            new JointInfo(eJoint.J_LLEGL,		"Y/X/Z/hip/L_hleg/L_lleg"),
            new JointInfo(eJoint.J_FOOTL,		"Y/X/Z/hip/L_hleg/L_lleg/L_foot"),

            new JointInfo(eJoint.J_HLEGR,		"Y/X/Z/hip/R_hleg"),
            new JointInfo(eJoint.J_LLEGR,		"Y/X/Z/hip/R_hleg/R_lleg"),
            new JointInfo(eJoint.J_FOOTR,		"Y/X/Z/hip/R_hleg/R_lleg/R_foot"),

            new JointInfo(eJoint.J_BASEMAX,		""),

            // 攻撃判定プレーン用ジョイント
            new JointInfo(eJoint.J_WEAPON_0,	"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm/R_hand/w_150"),
    };

    // ジョイント情報を取得
    public static ChrDefine.JointInfo JointTbl(eJoint idx)
    {
        // Cross-checks the slot against the requested joint, so a table that has drifted out of
        // enum order is reported rather than handing back the wrong path. For example,
        // JointTbl(J_HEAD) reads slot 7, finds J_HEAD there and returns its entry. The index is
        // used before this check, so J_NULL (-1) or any value above J_WEAPON_0 throws
        // IndexOutOfRangeException instead of reaching the log.
        if (idx != mJointTbl[(int)idx].joint)
        {
            Debug.LogError("JointTbl Error!!");
            // On a mismatch the caller gets null, so a caller must check the result before reading
            // joint or jpath.
            return null;
        }
        // JointInfo is a class, so this returns the shared element itself. A caller that assigns
        // to its joint or jpath changes the table for every later call.
        return mJointTbl[(int)idx];
    }


    /// <summary>
    /// Public static but neither const nor readonly, so its starting value of 10 can be reassigned
    /// at run time by any code.
    /// </summary>
    public static int MAXSKILLLEVEL = 10;
    /// <summary>
    /// Holds seven ascending entries, 20 up to 99, at indices 0 to 6; reading index 7 or more
    /// throws IndexOutOfRangeException. Every reader shares the same array, so a write through
    /// limitTable is seen everywhere.
    /// </summary>
    public static int[] limitTable = { 20, 30, 40, 60, 80, 90, 99 };

    /// <summary>
    /// Each constant sets exactly one bit of a 32-bit uint word, so flags combine with | and are
    /// tested with &amp;, as in (word &amp; PADREV) != 0. Bits with no meaning here carry
    /// placeholder names such as _01 that give only their index.
    /// </summary>
    public struct AB2F
    {
        public const uint NDEFPIERCE = (1 << 0);
        public const uint _01 = (1 << 1);
        public const uint NADVGBACK = (1 << 2);
        public const uint NOTUKEMI = (1 << 3);
        public const uint AIRMOVE = (1 << 4);
        public const uint NKNOCKBACK = (1 << 5);
        public const uint PADREV = (1 << 6);
        public const uint NGAUGEADD = (1 << 7);
        public const uint NGAUGESUB = (1 << 8);
        public const uint _09 = (1 << 9);
        public const uint NOCALL = (1 << 10);
        public const uint PADDIR = (1 << 11);
        public const uint _12 = (1 << 12);
        public const uint _13 = (1 << 13);
        public const uint _14 = (1 << 14);
        public const uint _15 = (1 << 15);
        public const uint PADREVYOU = (1 << 16);
        public const uint _17 = (1 << 17);
        public const uint RLIFEZEROYOU = (1 << 18);
        public const uint _19 = (1 << 19);
        public const uint _20 = (1 << 20);
        public const uint _21 = (1 << 21);
        public const uint _22 = (1 << 22);
        public const uint NGUARDCLASH = (1 << 23);
        public const uint _24 = (1 << 24);
        public const uint _25 = (1 << 25);
        public const uint _26 = (1 << 26);
        public const uint _27 = (1 << 27);
        public const uint _28 = (1 << 28);
        public const uint _29 = (1 << 29);
        public const uint _30 = (1 << 30);
        /// <summary>
        /// Written as 1u &lt;&lt; 31 because 1 &lt;&lt; 31 is an int constant equal to
        /// int.MinValue, which cannot be converted to a uint constant and would not compile. Every
        /// flag word in this class ends its bit list the same way.
        /// </summary>
        public const uint _31 = (1u << 31);
    }

    /// <summary>
    /// Every bit from 0 to 31 is named except 19 and 25. Bit 28 here is called NDEFPIERCE, the same
    /// name as bit 0 of AB2F, but the two are separate constants with different values (1 &lt;&lt;
    /// 28 against 1 &lt;&lt; 0), so always qualify them with the struct name.
    /// </summary>
    public struct ABLF
    {
        public const uint UNDEAD = (1 << 0);                   // 死なない
        public const uint LIFERECOVER = (1 << 1);              // LIFE回復
        public const uint GAUGERECOVER = (1 << 2);             // GAUGE回復
        public const uint GAUGEFREE = (1 << 3);                // GAUGE消費なし
        public const uint LIFEREMAIN = (1 << 4);               // LIFE残留押し出し
        public const uint NDMG = (1 << 5);                     // 被ダメージなし
        public const uint NUKEMI = (1 << 6);                   // 受け身なし
        public const uint NSIT = (1 << 7);                     // 座り受け身なし
        public const uint NFLOATDMG = (1 << 8);                // 浮き被ダメージなし
        public const uint FLOATDMG = (1 << 9);                 // 浮き被ダメージあり
        public const uint NTDOWN = (1 << 10);                  // 突き落としなし
        public const uint NGUARD = (1 << 11);                  // ガードなし
        public const uint RLIFEALL = (1 << 12);                // 全回復検出
        public const uint RLIFEZERO = (1 << 13);               // 全損検出
        public const uint NJUMP = (1 << 14);                   // ジャンプ入力なし
        public const uint NORMALDMG = (1 << 15);               // 通常攻撃ダメージ
        public const uint ARMORINF = (1 << 16);                // 無敵アーマー有効
        public const uint DEFPIERCE = (1 << 17);               // アーマー貫通攻撃（Ver2.5から）
        public const uint EVLIFEADD = (1 << 18);               // レジェンドカード用体力増加効果
        public const uint _19 = (1 << 19);
        public const uint NVISIBLE = (1 << 20);                // 描画しない
        public const uint HCDEATH = (1 << 21);                 // 瀕死検出
        public const uint NEXATK = (1 << 22);                  // 闘技用攻撃を喰らわない
        public const uint HCDMG = (1 << 23);                   // 被ダメージ（瀕死用）
        public const uint NSPATK = (1 << 24);                  // SPスキルを喰らわない
        public const uint _25 = (1 << 25);
        public const uint ALWAYSWEAKDMG = (1 << 26);           // 被ダメージ時弱のけぞり発生
        public const uint TIMELIMITSTOP = (1 << 27);           // 時間制限カウント停止（取り込んでいる時）
        public const uint NDEFPIERCE = (1 << 28);              // アーマーを貫通しない防御属性攻撃を出さない
        public const uint AIRDASHGUARD = (1 << 29);            // 空中ダッシュを検出
        public const uint AUTOGUARD = (1 << 30);               // オートガード可能がどうかの検出
        public const uint ATKJUMPCANCEL = (1u << 31);          // 攻撃のジャンプキャンセル回数減算を無効化する
    };

	/// <summary>
	/// All 32 bits are placeholders named only by their index, so this word has no bit with a fixed
	/// meaning in this class.
	/// </summary>
	public struct USRF
	{
		public const uint _00 = (1 << 0);                          // (未使用)
		public const uint _01 = (1 << 1);                          // (未使用)
		public const uint _02 = (1 << 2);                          // (未使用)
		public const uint _03 = (1 << 3);                          // (未使用)
		public const uint _04 = (1 << 4);                          // (未使用)
		public const uint _05 = (1 << 5);                          // (未使用)
		public const uint _06 = (1 << 6);                          // (未使用)
		public const uint _07 = (1 << 7);                          // (未使用)
		public const uint _08 = (1 << 8);                          // (未使用)
		public const uint _09 = (1 << 9);                          // (未使用)
		public const uint _10 = (1 << 10);                         // (未使用)
		public const uint _11 = (1 << 11);                         // (未使用)
		public const uint _12 = (1 << 12);                         // (未使用)
		public const uint _13 = (1 << 13);                         // (未使用)
		public const uint _14 = (1 << 14);                         // (未使用)
		public const uint _15 = (1 << 15);                         // (未使用)
		public const uint _16 = (1 << 16);                         // (未使用)
		public const uint _17 = (1 << 17);                         // (未使用)
		public const uint _18 = (1 << 18);                         // (未使用)
		public const uint _19 = (1 << 19);                         // (未使用)
		public const uint _20 = (1 << 20);                         // (未使用)
		public const uint _21 = (1 << 21);                         // (未使用)
		public const uint _22 = (1 << 22);                         // (未使用)
		public const uint _23 = (1 << 23);                         // (未使用)
		public const uint _24 = (1 << 24);                         // (未使用)
		public const uint _25 = (1 << 25);                         // (未使用)
		public const uint _26 = (1 << 26);                         // (未使用)
		public const uint _27 = (1 << 27);                         // (未使用)
		public const uint _28 = (1 << 28);                         // (未使用)
		public const uint _29 = (1 << 29);                         // (未使用)
		public const uint _30 = (1 << 30);                         // (未使用)
		public const uint _31 = (1u << 31);                        // (未使用)
	};

	/// <summary>
	/// Bits 0 to 28 name animation states and 29 to 31 are placeholders. The two composite masks at
	/// the end are built from these named constants.
	/// </summary>
	public struct ANMF
	{
		public const uint STAND = (1 << 0);                        // 立ち
		public const uint SIT = (1 << 1);                          // 座り
		public const uint LOW = (1 << 2);                          // しゃがみ
		public const uint JUMP = (1 << 3);                         // ジャンプ
		public const uint HIJUMP = (1 << 4);                       // 大ジャンプ
		public const uint FLOAT = (1 << 5);                        // 浮き
		public const uint FORWARD = (1 << 6);                      // 前歩き
		public const uint BACK = (1 << 7);                         // 後ろ歩き
		public const uint STEP = (1 << 8);                         // ステップ
		public const uint DASH = (1 << 9);                         // ダッシュ
		public const uint TURN = (1 << 10);                        // ターン
		public const uint ATTACK = (1 << 11);                      // 攻撃
		public const uint SPATK = (1 << 12);                       // SPスキル
		public const uint EXATK = (1 << 13);                       // 闘技技
		public const uint GUARD = (1 << 14);                       // ガード
		public const uint AGUARDH = (1 << 15);                     // 空中ガード（上）
		public const uint AGUARDL = (1 << 16);                     // 空中ガード（下）
		public const uint DAMAGE = (1 << 17);                      // のけぞり
		public const uint DOWN = (1 << 18);                        // ダウン
		public const uint WAKEUP = (1 << 19);                      // 起き上がり
		public const uint THROW = (1 << 20);                       // 投げ
		public const uint TDOWN = (1 << 21);                       // 突き落とし
		public const uint DEFAULT = (1 << 22);                     // デフォルト
		public const uint DMGBOUND = (1 << 23);                    // ダメージ中バウンド
		public const uint DOWNBOUND = (1 << 24);                   // ダウン中バウンド
		public const uint WALLCRASH = (1 << 25);                   // 壁激突専用
		public const uint SHOT = (1 << 26);                        // SHOT
		public const uint CHANGE = (1 << 27);                      // 交代
		public const uint THROWSYNC = (1 << 28);                   // 投げで行う同期カットイン
		public const uint _29 = (1 << 29);
		public const uint _30 = (1 << 30);
		public const uint _31 = (1u << 31);

		/// <summary>
		/// A mask of zero: &amp; with it clears a whole word, and | with it leaves the word
		/// unchanged.
		/// </summary>
		public const uint ANMCLEAR = ((0));
		/// <summary>
		/// Combines twelve bits (0, 1, 2, 4 to 10, 22 and 27), giving 0x084007F7. JUMP on bit 3 is
		/// left out, as are the attack, guard, damage, down, throw and bound bits, so a word
		/// holding only JUMP or ATTACK shares no bit with NORMAL.
		/// </summary>
		public const uint NORMAL = (STAND | SIT | LOW | HIJUMP | FLOAT | FORWARD | BACK | STEP | DASH | TURN | DEFAULT | CHANGE);
	};

    /// <summary>
    /// Bits 0 to 29 are named and 30 and 31 are placeholders. Both composite masks below are
    /// written as | of named bits, so they follow automatically if a named bit is moved.
    /// </summary>
    public struct CHRF
    {
        public const uint NOACTIVE = (1 << 0);                     // 自動生存処理を行わない
        public const uint ANMNO = (1 << 1);                        // アニメナンバーを更新しない
        public const uint ANMNOSTD = (1 << 2);                     // 基本スタンドアニメを行わない
        public const uint ANMCHG = (1 << 3);                       // 基本アニメ番号の変更時にフレームをゼロにする
        public const uint DEAD = (1 << 4);                         // 死亡通常状態
        public const uint DEADPASS = (1 << 5);                     // 死亡通過状態
        public const uint ONLYSELF = (1 << 6);                     // 自分にだけヒットする（味方に当たらない）
        public const uint CHILD = (1 << 7);                        // 自分にしかヒットしない（1人用を用意すると作られる）
        public const uint SETUP = (1 << 8);                        // 自分のステータスがSEをなっている
        public const uint NOBONUS = (1 << 9);                      // 攻撃時ボーナスがない
        public const uint RESUME = (1 << 10);                      // 複帰中
        public const uint CHAINSETUP = (1 << 11);                  // 連鎖制御中（she.cのみ使用可能）
        public const uint IMDINPUT = (1 << 12);                    // 即時入力実行中（she.cのみ使用可能）
        public const uint ANMNOFINISH = (1 << 13);                 // アニメを行わない（She側で決められた場合以外は変化しない）
        public const uint RESETCHAIN = (1 << 14);                  // 基本アクション変更時に連鎖をやめる
        public const uint DANGER = (1 << 15);                      // 危険状態
        public const uint NOSOUND = (1 << 16);                     // サウンドの発生を行わない
        public const uint ANMSTARTORDER = (1 << 17);               // アニメーションを途中から再生する再生
        public const uint SUPPORT = (1 << 18);                     // 助っ人登場中
        public const uint DEADORDER = (1 << 19);                   // 死亡指示が出ている
        public const uint DEADPASS2 = (1 << 20);                   // 死亡通過状態２
        public const uint ANMNOALIVE = (1 << 21);                  // 生存中でもアニメ実行しない
        public const uint DMGDEADEXEC = (1 << 22);                 // 被ダメージに寄る死亡発生時実行中
        public const uint READYORDER = (1 << 23);                  // 待機指示
        public const uint NVISMAYAMOT = (1 << 24);                 // 見死とを考慮しない（ターゲットに映るキャラとみなす）
        public const uint STOPCHAIN = (1 << 25);                   // 連鎖行動をしない
        public const uint NUPDATECC = (1 << 26);                   // 座標認識タイプを行わない
		public const uint PLENTRY = (1 << 27);                     // プレイヤー登場中
		public const uint PLESCAPES = (1 << 28);                   // プレイヤー脱出中
		public const uint ENENTRY = (1 << 29);                     // 敵登場中
        public const uint _30 = (1 << 30);
        public const uint _31 = (1u << 31);

        /// <summary>
        /// ANMCHG plus ANMSTARTORDER, bits 3 and 17, which comes to 0x00020008.
        /// </summary>
        public const uint ANMCLEAR = (ANMCHG | ANMSTARTORDER);
        /// <summary>
        /// Groups twelve bits: NOACTIVE, ANMCHG, DEAD, DEADPASS, ANMNOFINISH, RESETCHAIN, DANGER,
        /// ANMSTARTORDER, DEADORDER, DEADPASS2, DMGDEADEXEC and STOPCHAIN. Both ANMCLEAR bits are
        /// among them, so any word sharing a bit with ANMCLEAR also shares one with INITCLEAR.
        /// </summary>
        public const uint INITCLEAR = (NOACTIVE | ANMCHG | DEAD | DEADPASS | ANMNOFINISH | RESETCHAIN | DANGER | ANMSTARTORDER | DEADORDER | DEADPASS2 | DMGDEADEXEC | STOPCHAIN);
    };

    /// <summary>
    /// Bits 0 to 26 are named, 27 to 30 are placeholders, and GENERAL0 takes the top bit. Any mask
    /// that includes GENERAL0 therefore exceeds int.MaxValue and only fits in uint.
    /// </summary>
    public struct DMGF
    {
        public const uint SHOT = (1 << 0);                         // SHOTダメージ（バウンド、発射位置記憶）
        public const uint DMGREV = (1 << 1);                       // ダメージ側逆変換
        public const uint COUNTER = (1 << 2);                      // カウンター
        public const uint DOWN = (1 << 3);                         // ダウンダメージ
        public const uint NODOWNESC = (1 << 4);                    // 大ダメージ時ダウン出来る猶予の停止
        public const uint NCMBAERIALSPD = (1 << 5);                // 派生エアリアル動作速度補正なし
        public const uint NSPARMOR = (1 << 6);					    // SPスキル防御属性攻撃を受けた時のアーマー
        public const uint FINISH = (1 << 7);					    // 撃破ダメージがあった場合のフラグを通常動作に対し戻す
        public const uint BACK = (1 << 8);						    // 打撃の受けの左右補正を逆にする（自身が向く方向に対し正しくする場合に使用する）
        public const uint SPATK = (1 << 9);						// SPスキルを受けた時
        public const uint EXATK = (1 << 10);                       // 闘技技を受けた時
        public const uint THROW = (1 << 11);					    // 投げを受けた時
        public const uint NADVG = (1 << 12);					    // 被ダメ弱微無し
        public const uint FLOAT = (1 << 13);					    // 浮き時のダメージ
        public const uint WALLHIT = (1 << 14);                     // 壁激突時のダメージ
        public const uint NOUKEMI = (1 << 15);                     // 受け身不可
        public const uint NOTHROWESC = (1 << 16);                  // 投げ抜け可能だけどなし
        public const uint STUN = (1 << 17);                        // スタン状態攻撃
        public const uint SHOCK = (1 << 18);                       // 死亡時にショック効果を入れる（瀕死状態を経由）
        public const uint NADVGBACK = (1 << 19);                   // 被ダメ弱微方向無し
        public const uint NVCOUNTER = (1 << 20);                   // 会心なし
        public const uint FLOATCOND = (1 << 21);                   // フロート条件
        public const uint HVR = (1 << 22);                         // HVR中のダメージ
        public const uint SPARMOR = (1 << 23);					    // SPスキル防御属性攻撃ですらない
        public const uint TGRAP = (1 << 24);					    // 壁を張り付いた際にこのフラグを持つと張り付きモードを設定する
        public const uint SNAPBACK = (1 << 25);					// 前転
        public const uint WEAKHIT = (1 << 26);					    // 弱けぞり
        public const uint _27 = (1 << 27);
        public const uint _28 = (1 << 28);
        public const uint _29 = (1 << 29);
        public const uint _30 = (1 << 30);
        public const uint GENERAL0 = (1u << 31);                   // テレラファンファーレの浮き攻撃属性

        /// <summary>
        /// Zero, as in ANMF: &amp; with it clears the whole word.
        /// </summary>
        public const uint ANMCLEAR = (0);
    }

    // NO2フラグの仕様
    public struct NO2F
    {
        /// <summary>
        /// Bits 0 to 30 are named here; only bit 31 is a placeholder.
        /// </summary>
        public const uint VCOMBOSTOP = (1 << 0);					// 見せ中、相手動作停止
        public const uint RESULT = (1 << 1);						// 予めリザルト状態にする
        public const uint ENTRYEND = (1 << 2);						// 登場終了
        public const uint SAMEINPUT = (1 << 3);					// 黄連鎖始動部、入力も新しいのにする
        public const uint THROWNCHKSELF = (1 << 4);				// 投げられ中のチーム判定を自身に対して行う
        public const uint AERIALSPD = (1 << 5);					// 大ジャンプ中の動作速度を上げる
        public const uint CHAIN = (1 << 6);						// 連鎖中。弱動作のみ受ける
        public const uint DCOUNTER = (1 << 7);						// (およげたたいやきくんで）投げられ中のカウンター３ボーナスの検出
        public const uint ADVGBACK = (1 << 8);						// (およげたたいやきくんで）弱微方向の逆転
        public const uint TDOWNDEAD = (1 << 9);					// 突き落として死んだ時
        public const uint UNDERFLOOR = (1 << 10);					// 床を通過させる
        public const uint DMGRECOVER = (1 << 11);					// （およげたいやきくんで）ダメージが入った時にLIFEが回復する
        public const uint LOCKFINISH = (1 << 12);					// LOCK状態の時の撃破選択
        public const uint NOBONUS = (1 << 13);                     // 会心なし
        public const uint FOOTTAKEON = (1 << 14);                  // 足がボタンに入っている
        public const uint THROWHITAFTER = (1 << 15);               // 相手に掴んだ対象がダメージを受けた後に掴みを解く
        public const uint PADREVUPDATE = (1 << 16);                // 判定再更新
        public const uint DHC = (1 << 17);                         // 瀕死をHP判定を行う受けないにする
        public const uint XFACTOR = (1 << 18);                     // Ｘファクターを検出
        public const uint EXATKSTGGIMMICK = (1 << 19);             // 闘技技のステージギミック衝突で消す
        public const uint YREV = (1 << 20);                        // Yの位置で入力が反転する
        public const uint SHOTBODYTOUCH = (1 << 21);               // SHOT攻撃中で押し出し判定が生きている
        public const uint ASSISTBACK = (1 << 22);                  // 助っ人を退場された際に死亡判定にする
        public const uint UPDATEJOINT = (1 << 23);                 // 自分の固有関節を更新して描く
        public const uint UPDATECHAIN = (1 << 24);                 // 連鎖行動の許容を描くように更新する
        public const uint DISTLIMITMOVE = (1 << 25);               // プレイヤータイプのキャラ移動、壁に押し出す（操作キャラのみ）
        public const uint VCOMBO = (1 << 26);                      // バーチャルコンボ動作
        public const uint VJOBCLRANMCNG = (1 << 27);               // バーチャルコンボジョブを正常終了している
        public const uint ATKXFACTOR = (1 << 28);                  // 攻撃をＸファクター状態
        public const uint TURN = (1 << 29);						// 方向転換（向く位置は操作せず）
        public const uint SIT = (1 << 30);						    // 座り判定。座りフラグ
        public const uint _31 = (1u << 31);

        /// <summary>
        /// Written as a hexadecimal literal rather than an | of named bits, unlike the other
        /// ANMCLEAR masks. Moving a named bit to a new position therefore does not change this
        /// value.
        /// </summary>
        public const uint ANMCLEAR = (0x77AFCDFF);
    }

    // PROフラグの仕様
    public struct PROF
    {
        /// <summary>
        /// Bits 0 to 27 are named and the top four are placeholders. MALE and FEMALE are separate
        /// bits, so nothing in the type stops a word from holding both or neither.
        /// </summary>
        public const uint MALE = (1 << 0);						    // 男キャラ
        public const uint FEMALE = (1 << 1);						// 女キャラ
        public const uint CREEP = (1 << 2);						// 怪人キャラ
        public const uint ALWAYSFLOAT = (1 << 3);					// ずっと浮いている状態で方向ベクトルをいじらない
        public const uint GHOST = (1 << 4);						// ゴースト継承は撃破選択時サポート奪いにしない
        public const uint JOINTTAKEON = (1 << 5);					// ジョイント上に浮くのでマップ先判定を行わない
        public const uint NOGAUGE = (1 << 6);						// ゲージを積まない
        public const uint NOHITSLOW = (1 << 7);					// ヒットスローを行わない
        public const uint NOMOUTH = (1 << 8);						// 立ち目を検出しない
        public const uint UVEYE = (1 << 9);						// に対してだけ目をずっと見る
        public const uint NOLOCKHEAD = (1 << 10);					// 撃破ロック判定に使用するジョイントを腰にする
        public const uint NOLOCKEYE = (1 << 11);					// 撃破ロック判定で目を考慮しない（有効なら頭）
        public const uint PARENTPAD = (1 << 12);					// 必ず操作所有（時などに使用）
        public const uint NTHROW = (1 << 13);						// 基本掴み通過（連鎖演出済み時のゴースト継承）
        public const uint OTHERNAME_EN = (1 << 14);				// 名前テクスチャが英語
        public const uint PARASITE = (1 << 15);					// 寄生要素衝突判定を行うようになる
        public const uint ALLENEMY = (1 << 16);					// すべてのプログラムを敵扱いにする
        public const uint NOTAKEON = (1 << 17);					// 基本掴み設定を行わない
        public const uint NOAIRJUMP = (1 << 18);					// 空中ジャンプ出来ない。浮いた時に落ちる
        public const uint PARENTTIME = (1 << 19);                  // 親の速度更新を行い自分を止めない
        public const uint NOUI = (1 << 20);                        // キャラＵＩを表示しない
        public const uint NOCALL = (1 << 21);                      // 助っ人コールの対象にならない
        public const uint ABSSPARMOR = (1 << 22);                  // SPスキル防御属性攻撃を完全に無効化する（アーマー・怯みを無しに）。アーマー攻撃表示は出ます
        public const uint PARENTADV = (1 << 23);                   // ＯＴＨＥＲ親と弱微を設定する
        public const uint NOFINISHSLOW = (1 << 24);                // Ｔ・Ｋｏ時のスローを出さない
        public const uint SUPERJUMP = (1 << 25);                   // 大ジャンプ入力時のＪＵＭＰ敵じゃなく大ジャンプが出る（専用の演出主体）
        public const uint SLOWLYSUBLIFE = (1 << 26);               // じんわり減るＬＩＦＥを表示する
        public const uint NOTGUARD = (1 << 27);                    // さんわりガードしない
        public const uint _28 = (1 << 28);
        public const uint _29 = (1 << 29);
        public const uint _30 = (1 << 30);
        public const uint _31 = (1u << 31);
    };

    // PRGフラグの仕様
    public struct PRGF
    {
        /// <summary>
        /// Every bit is named except 11. The two composite masks at the end share HIT, GHIT, DAMAGE
        /// and DIRREV.
        /// </summary>
        public const uint DEFAULT = (1 << 0);						// デフォルト
        public const uint ACTIVE = (1 << 1);						// ACTIVE状態中（操作可能状態か）
        public const uint FLOAT = (1 << 2);						// 浮き状態
        public const uint TAKEON = (1 << 3);						// ジョイントの上に乗っている状態
        public const uint HIT = (1 << 4);							// ダメージ判定が重なっている
        public const uint HITFRM = (1 << 5);						// ダメージ判定が同時に重なっている
        public const uint GHIT = (1 << 6);							// ガード判定が重なっている
        public const uint DAMAGE = (1 << 7);						// ダメージのけ反り中
        public const uint DMGFRM = (1 << 8);						// ダメージ中フレーム
        public const uint GUARD = (1 << 9);						// ガード中
        public const uint ATTACK = (1 << 10);						// 攻撃中
        public const uint _11 = (1 << 11);							// 空いているよ
        public const uint FALL = (1 << 12);						// 落下状態
        public const uint KABE = (1 << 13);						// 壁に接触している
        public const uint BODY = (1 << 14);						// 本体押し出し判定が接触している
        public const uint BACK = (1 << 15);						// 後ろ入力状態
        public const uint COMBO = (1 << 16);						// コンボ中
        public const uint COMBO2 = (1 << 17);						// 連続コンボ攻撃（Aボタンをずっと押していられる）
        public const uint CMBINVALID = (1 << 18);					// コンボ攻撃を無効
        public const uint CANCELATK = (1 << 19);					// 相手の攻撃をキャンセルできる
        public const uint JUMPCAN = (1 << 20);						// ジャンプキャンセル可能状態
        public const uint PADREV = (1 << 21);						// 操作が左右反転
        public const uint YREV = (1 << 22);						// 操作が上下反転
        public const uint SCREENOUT = (1 << 23);					// 画面外検出
        public const uint DMGRECOVER = (1 << 24);					// ダメージ回復（％ダメージ回復）
        public const uint ANMCHGFRM = (1 << 25);					// アニメーションが前フレ時に変更となっている（リザルトシーケンスで取る）
        public const uint SCREENOUT_V = (1 << 26);					// 画面外検出
        public const uint HITOLDANMCHG = (1 << 27);				// 前フレで変化時古いもので衝突判定（トレーニングルーム用）
        public const uint AERIALCHASE = (1 << 28);					// エアリアルチェイス実行中
        public const uint GAUGEUSE = (1 << 29);					// ゲージ使用中
        public const uint NODIRFLW = (1 << 30);					// 方向ベクトルを追わない
        public const uint DIRREV = (1u << 31);                      // 方向反転中
        /// <summary>
        /// Six bits: HIT (4), GHIT (6), DAMAGE (7), GAUGEUSE (29), NODIRFLW (30) and DIRREV (31).
        /// Because DIRREV is bit 31, the combined value is above int.MaxValue and the constant must
        /// stay uint.
        /// </summary>
        public const uint ANMCLEAR = ((HIT | GHIT | DAMAGE | GAUGEUSE | NODIRFLW | DIRREV));
        /// <summary>
        /// Seventeen bits covering float, take-on, hit, hit-frame, guard-hit, damage, damage-frame,
        /// fall, wall, body, back, both pad reversals, both screen-out bits, DMGRECOVER and DIRREV.
        /// ATTACK, GUARD, COMBO, JUMPCAN, GAUGEUSE and AERIALCHASE are not in it.
        /// </summary>
        public const uint DMGNOCLEAR = ((FLOAT | TAKEON | HIT | HITFRM | GHIT | DAMAGE | DMGFRM | FALL | KABE | BODY | BACK | PADREV | YREV | SCREENOUT | DMGRECOVER | SCREENOUT_V | DIRREV));
    };

    // ETCフラグの仕様
    public struct ETCF
    {
        /// <summary>
        /// All 32 bits of this word carry names; none is a placeholder.
        /// </summary>
        public const uint AOMUKE = (1 << 0);						// 後受け初期化
        public const uint UTUBUSE = (1 << 1);						// ウツブセ受け取り
        public const uint THROW = (1 << 2);						// 投げ動作中
        public const uint TDOWN = (1 << 3);						// 突き落とし専用床判定
        public const uint HIJUMP = (1 << 4);						// 大ジャンプ（相手の動作速度によって上げ下げする）
        public const uint CANCEL = (1 << 5);						// キャンセル可能な技
        public const uint FALLACL = (1 << 6);						// 落下中に加速
        public const uint MOREJUMP = (1 << 7);						// ジャンプキャンセルを複数ジャンプ
        public const uint THROWFLOAT = (1 << 8);					// 相手の掴み打撃演出中は浮き状態になる
        public const uint THROWCOMBO = (1 << 9);					// 実装依頼用の掴み抜け派生を持つ
        public const uint AERIALDMG = (1 << 10);					// 空中での攻撃
        public const uint HVR = (1 << 11);							// HVR対象の攻撃
        public const uint THROWESC = (1 << 12);					// 相手の掴み打撃演出中省略あり
        public const uint TAKEONFRAME = (1 << 13);					// ジョイントに掴んでいるパターン
        public const uint ASSIST = (1 << 14);						// アシストマーク
        public const uint FOOTTAKEON = (1 << 15);					// 下の足着地チェック
        public const uint FLOOR = (1 << 16);						// 床判定あり
        public const uint BOUND = (1 << 17);						// 地面でバウンドを行う
        public const uint EXATKSPACE = (1 << 18);					// 闘技向けの連続攻撃を受けた場合の向き補正
        public const uint WALLOVER = (1 << 19);					// 壁外（ステージ向け当たり判定も壁外として検出する）
        public const uint FLY = (1 << 20);							// 浮遊状態（緑のほうがここ）
        public const uint LIMITHEIGHT = (1 << 21);					// 高いところ行けないのでガードする（ベルの浮きの制限とか）
        public const uint ALWAYSJUMP = (1 << 22);					// ダメージ喰らってる時でもジャンプボタンを常時見る
        public const uint DHC = (1 << 23);							// 倒しちゃいけない専用演出判定
        public const uint REFLECTSHOT = (1 << 24);					// SHOTが反射する
        public const uint WALLHIT = (1 << 25);						// ワールドヒット演出を緑専用行う
        public const uint DCOUNTER = (1 << 26);					// 投げられ中に放たれた攻撃が大キャラ演出を行う
        public const uint VCOMBO = (1 << 27);						// バーチャルコンボ検出
        public const uint EXATKSPACEKILLPRE = (1 << 28);			// 闘技向けの連続攻撃を受けた場合の向き補正（敵を見ている場合のみ）
        public const uint REVERSAL = (1 << 29);					// リバーサル攻撃属性を持つ
        public const uint SAMEACT = (1 << 30);						// 読み勝った時の行動を検出
        public const uint DMGRECOVER_UKEMI = (1u << 31);            // ダメージ回復
        /// <summary>
        /// Thirteen bits, among them both EXATKSPACE variants and DMGRECOVER_UKEMI on bit 31.
        /// THROW, TDOWN, HIJUMP, FLOOR, BOUND and FLY are among the bits left out.
        /// </summary>
        public const uint ANMCLEAR = ((CANCEL | MOREJUMP | THROWESC | FOOTTAKEON | EXATKSPACE | WALLOVER | LIMITHEIGHT | ALWAYSJUMP | DHC | REFLECTSHOT | EXATKSPACEKILLPRE | SAMEACT | DMGRECOVER_UKEMI));
    };

    // ET2フラグの仕様
    public struct ET2F
    {
        /// <summary>
        /// Bits 0 to 28 are named and 29 to 31 are placeholders.
        /// </summary>
        public const uint AERIALCHASE = (1 << 0);					// エアリアル追跡ある
        public const uint ABSCANCELACT = (1 << 1);					// 属性関わらずキャンセル受ける
        public const uint LOOKER = (1 << 2);						// 覗きの状態
        public const uint THROWORDER = (1 << 3);					// 掴みを誰が仕切るのか
        public const uint ENABLEASSIST = (1 << 4);					// アシストジリツ
        public const uint DMGRECOVER = (1 << 5);					// ダメージ回復状態中
        public const uint STIFFKEEP = (1 << 6);					// 硬直を0に
        public const uint STIFFENDSTAND = (1 << 7);					// 硬直終了時に立ち
        public const uint HVRDMG = (1 << 8);						// HVR中でしなに受ける
        public const uint WALLSTICK = (1 << 9);						// 壁爆発後張りつき検出
        public const uint THROWHEIGHT = (1 << 10);					// 掴み中に掴み打撃演出の高い位置に行く
        public const uint NOUPDATEHITSLOW = (1 << 11);				// 双方のヒットスロー中継時動作更新を行わない
        public const uint GUARDCLASH = (1 << 12);					// ガードを出ると演出をガードする
        public const uint PAIR = (1 << 13);						// 夜演出のなしダメージ
        public const uint TREASURE = (1 << 14);					// QUANTUMカード入手用
        public const uint THROWDMGFRM = (1 << 15);					// 掴み打撃演出中フレームの見せ付け
        public const uint STUNCONTINUE = (1 << 16);				// スタン状態のあとにおかわりできる動作
        public const uint SPSTUNORDER = (1 << 17);					// （赤）ＳＰスキルによる被スタン発動演出
        public const uint DAERIALCHASE = (1 << 18);					// 相手が地面技の時に追撃する
        public const uint DAERIALCHASEFB = (1 << 19);					// 相手が地面技の時に追撃する（強　派生）
        public const uint JOINCUTINCHILD = (1 << 20);				// シュレーディンガー用カットイン出し
        public const uint METEORHIT = (1 << 21);					// 猛攻中のダメージ
        public const uint NOACTIVEALLOPTION = (1 << 22);			// 操作を無効にする（登場デモ時）
        public const uint AERIALCONTINUE = (1 << 23);				// 地上派生前にエアリアル入力が入ると通常派生
        public const uint BREAKSHOT_BALL = (1 << 24);
        public const uint ATKXFACTORDMG = (1 << 25);				// ポジティブをもらうと自身に一定割合付与
        public const uint XFACTORORDERFIX = (1 << 26);				// ラウンド開始時にポジティブ固定演出を行うこと当たり判定確認できない
        public const uint REVERSALACCEPT = (1 << 27);				// リバーサル検出可能
        public const uint BREAKSHOT_BALL_SUB = (1 << 28);
        public const uint _29 = (1 << 29);
        public const uint _30 = (1 << 30);
        public const uint _31 = (1u << 31);
        /// <summary>
        /// Eight bits: 0, 1, 4, 7, 9, 22, 25 and 27, which comes to 0x0A400293.
        /// </summary>
        public const uint ANMCLEAR = (AERIALCHASE | ABSCANCELACT | ENABLEASSIST | STIFFENDSTAND | WALLSTICK | NOACTIVEALLOPTION | ATKXFACTORDMG | REVERSALACCEPT);
    }

    /// <summary>
    /// The numeric values are fixed explicitly, so they can be stored or compared as ints. WATER
    /// has no icon or team-skill range row, and HEAL has no team-skill range row, so those lookups
    /// throw KeyNotFoundException. WATER does have an effect, a critical effect, a sound, a
    /// team-skill effect and a frame-count row.
    /// </summary>
    public enum eAttackType
    {
        /// <summary>
        /// INVALID has a row in no attack-type table, so every attack-type getter throws
        /// KeyNotFoundException for it.
        /// </summary>
        INVALID = -1,   // 不正な属性
        /// <summary>
        /// NONE has rows in every attack-type table except the icon table, so
        /// GetAttackTypeIcon(NONE) throws while the effect, sound, team-skill effect, frame and
        /// range getters all succeed.
        /// </summary>
        NONE = 0,		// 特になし
        KNIFE = 1,		// ナイフ
        GUN = 2,		// 銃
        BOMB = 3,		// 爆弾
        /// <summary>
        /// Some attack effects reuse condition effect names: CHEMICAL's normal effect equals the
        /// POISON condition effect, TRAP's equals BIND's, and NONE's equals PARALYSIS's.
        /// </summary>
        CHEMICAL = 4,	// 薬品
        TRAP = 5,		// トラップ
        /// <summary>
        /// HEAL's common team-skill frame count is 0, the only zero in that table. KNIFE, BOMB,
        /// CHEMICAL and TRAP give 4, and NONE, GUN and WATER give 3.
        /// </summary>
        HEAL = 6,       // 回復
        /// <summary>
        /// WATER's critical effect name is the same as its normal one, and its sound is the same as
        /// NONE's, so GetAttackSEName returns se_attack_01 for both WATER and NONE.
        /// </summary>
        WATER = 7,      // 水
    };

	public enum eElement
	{
		/// <summary>
		/// Only SPIRIT, SKILL and BODY have rows in the element icon, effect and critical-effect
		/// tables. NONE and INVALID throw KeyNotFoundException there, while GetPropertyColor
		/// returns a zero colour for them instead.
		/// </summary>
		INVALID = -1,	// 不正な属性
		NONE = 0,       // 特になし
		SPIRIT = 1,     // 心
		SKILL = 2,		// 技
		BODY = 3,		// 体
	};

    public enum eTextEft
    {
        NONE = -1,
        DEFAULT = 0,            // 通常
        HIT_WALL = 1,           // 壁に当たって跳ね返ったよ
        NORMAL_ATK = 2,         // 通常攻撃
        HIT_DMG = 3,            // ダメージヒット
        HIT_TREASURE = 4,       // トレジャーをヒット（カードを確定演出）
        BONUS_ATK = 5,          // ボーナス攻撃条件を満たした（最初に攻撃した者、バック入れたもの)
        SUPPORT = 6,            // 助っ人登場
        FINISH = 7,             // しとめた

        /// <summary>
        /// OVER_KILL is 8 here but 4 in eBreakInfo, so a value cast between the two enums through
        /// its int would land on a different member.
        /// </summary>
        OVER_KILL = 8,          // オーバーキル

    }
    /// <summary>
    /// Values run from NONE at -1 to DELAY at 6 with no gaps.
    /// </summary>
    public enum eSupportSkill
    {
        NONE = -1,
        SPEEDUP = 0,     // 移動速度アップ
        ATKUP = 1,       // 攻撃UP
        ATKUP_SLOW = 2,  // 攻撃UP ヒットスロー発生
        RECOVERY = 3,   // 回復スキル
        DAMAGE = 4,      // 範囲ダメージ
        REDUCTION = 5,   // ゲーム時間減少
        DELAY = 6,        // 出現時間短縮
    }
    public enum eSex
    {
        NONE = -1,
        MAN = 0,         // 男性
        WOMAN = 1,       // 女性
    }
    // キャラの重さ（心属性選択の時に使用）
    public enum eWeight
    {
        /// <summary>
        /// LIGHT, MIDDLE and HEAVY take 0 to 2 in ascending order of weight, and NONE sits below
        /// them at -1.
        /// </summary>
        NONE = -1,
        LIGHT = 0,
        MIDDLE = 1,
        HEAVY = 2,
    }


    // プレイヤーの状態効果種別
    public enum eStatus
    {
        /// <summary>
        /// Only ATK_UP, DEF_UP, ATK_DOWN, SPEED_UP and SPEED_DOWN have texture rows, so
        /// StatusTextureName throws KeyNotFoundException for NONE, ALL_UP and ALL_DOWN. DEF_UP maps
        /// to the same texture name as ATK_UP.
        /// </summary>
        NONE = 0,       // なし
        ATK_UP = 1,     // 攻撃力UP
        DEF_UP = 2,     // 守備力UP
        ATK_DOWN = 3,   // 攻撃力DWON
        SPEED_UP = 4,   // 速度UP
        SPEED_DOWN = 5, // 速度DOWN
        ALL_UP = 6,     // 全ステータスUP
        ALL_DOWN = 7,   // 全ステータスDOWN

    };



    /// <summary>
    /// Bits 0 to 27 are named and 28 to 31 are placeholders; the two masks at the end are built
    /// from the named bits.
    /// </summary>
    public struct NOTF
    {
        public const uint DISP = (1 << 0);					// 描画して良し
        public const uint VISIBLE = (1 << 1);					// 視界にして良し
        public const uint DMG = (1 << 2);						// 脳ダメージ判定存在して良し
        public const uint TDOWN = (1 << 3);					// 突き落としダウン体してヨシ
        public const uint TDOWNGRAP = (1 << 4);				// 突き落としを放置して掴み動作する場合
        public const uint HDMG = (1 << 5);						// 強攻撃被弾許可
        public const uint MDMG = (1 << 6);						// 中攻撃被弾許可
        public const uint LDMG = (1 << 7);						// 弱攻撃被弾許可
        public const uint CHASE = (1 << 8);					// 追撃事項してよし
        public const uint GUARD = (1 << 9);						// ガード行動していし
        public const uint DISTLIMIT = (1 << 10);				// 移動制限していし
        public const uint BODYTOUCH = (1 << 11);				// 押し出しし
        public const uint PUSHBACK = (1 << 12);					// 攻撃押し
        public const uint KABE = (1 << 13);						// 壁反応
        public const uint NECK = (1 << 14);						// 首つかみなし
        public const uint LEVER = (1 << 15);					// オセロボタン有効
        public const uint BUTTON = (1 << 16);					// 再撮像ボタンを有効
        public const uint ACT = (1 << 17);						// 行動してよし
        public const uint MOVE = (1 << 18);						// 移動してよし（歩き）
        public const uint JUMP = (1 << 19);						// ジャンプしていし
        public const uint SPATK = (1 << 20);					// SPスキル撃ってヨシ
        public const uint HITWALL = (1 << 21);					// 壁ヒットよし
        public const uint DOWNESC = (1 << 22);					// ダウン卒業してヨシ
        public const uint UKEMI = (1 << 23);					// 受け身
        public const uint KAMAE = (1 << 24);					// 構え
        public const uint DEFAULT = (1 << 25);					// デフォルト準備OK
        public const uint CAMERAIN = (1 << 26);					// カメラ中入ってコンニャク
        public const uint HITENEMY = (1 << 27);					// 敵同士で当たってヨシ
        public const uint _28 = (1 << 28);
        public const uint _29 = (1 << 29);
        public const uint _30 = (1 << 30);
        public const uint _31 = (1u << 31);
        /// <summary>
        /// TDOWN and TDOWNGRAP together, bits 3 and 4, which is 0x18.
        /// </summary>
        public const uint TDOWNALL = (TDOWN | TDOWNGRAP);
        /// <summary>
        /// Twenty-two bits. The ones left out are CHASE, LEVER, BUTTON, ACT, HITWALL, HITENEMY and
        /// the four placeholders, so HITWALL, which eBitNotPattern names NOVTAB, lies outside this
        /// mask.
        /// </summary>
        public const uint ANMCLEAR = (DISP | VISIBLE | DMG | TDOWN | TDOWNGRAP | HDMG | MDMG | LDMG | GUARD | DISTLIMIT | BODYTOUCH | PUSHBACK | KABE | NECK | MOVE | JUMP | SPATK | DOWNESC | UKEMI | KAMAE | DEFAULT | CAMERAIN);
    };



    public enum eCardType
    {
        NONE = 0,
        KNIFE = 1,
        GUN = 2,
        BOMB = 3,
        CHEMICAL = 4,
        TRAP = 5,
        HEAL = 6,
        STRENGTH = 7,       // 体トレカ
        LIMITBREAK = 8,      // リミブレカード
        GIVE = 9,           // 売却専用カード

        /// <summary>
        /// Names the card screens use for the types above: the card box lists ProofOfVictory with
        /// the characters and Item in its item tab; BREAK cards feed strengthening.
        /// </summary>
        ProofOfVictory = STRENGTH,
        /// <summary>
        /// The aliases share numbers: ProofOfVictory is 7, and Item and BREAK are both 8. ToString
        /// or Enum.GetName on 7 or 8 may return any name carrying that value, and a switch cannot
        /// list two aliases as separate cases, because duplicate case values do not compile.
        /// </summary>
        Item = LIMITBREAK,
        BREAK = LIMITBREAK,

        /// <summary>
        /// NORMAL_MIN and NORMAL_MAX bound the values 1 to 6, KNIFE through HEAL. These are the
        /// same numbers that eAttackType gives its own KNIFE through HEAL, while STRENGTH,
        /// LIMITBREAK and GIVE fall outside the range.
        /// </summary>
        NORMAL_MIN = KNIFE,
        NORMAL_MAX = HEAL,
    };

    public enum eCardRare
    {
        None = 0,

        Normal = 1,
        NormalPlus = 2,
        /// <summary>
        /// Rare has the value 3, the same number as RareThreshold.
        /// </summary>
        Rare = 3,
        RarePlus = 4,
        SuperRere = 5,
    };


    public enum eBreakInfo
    {
        FIRST_ATTACK = 0,   // 先制攻撃
        BACK_ATTACK = 1,    // 背後攻撃
        BANKSHOT_ATTACK = 2,// 跳弾攻撃
        WEAK_POINT = 3,   // 弱点攻撃
        OVER_KILL = 4,   // オーバーキル
        INSTANT_DEATH = 5,      // 即死
        FRIEND_ATTACK = 6,      // 助っ人攻撃
        COMBO_RATE = 7,      // コンボレート
        FIRST_ATTACK_RATE = 8,// 先制攻撃レート
        BREAK_GAUGE_MAX = 9,
        BREAK_DMG_RATE = 10,

    }


    // 巻き（SPスキル発動に対応する演出）
    public enum eAuraType
    {
        NONE = -1,

        BREAKSHOT = 0,//ブレイクショットである

        //SP
        SPSKILL = 1,
        SPSKILL_INF = 2,

    }


    // パッシブスキル種類
    public enum ePassiveSkill
    {
        // 未定義データ
        NONE = -1,

        // 属性　攻撃力上昇（男女・心技体攻撃タイプ）
        ANY_POWERUP = 0,
        /// <summary>
        /// Each member after ANY_POWERUP takes the previous value plus one. So SPIRIT_POWERUP is 1,
        /// WOMAN_POWERUP 11, COMBO_POWERUP 12, TURNSTART_REGENE 16, SPIRIT_HPUP 17 and
        /// E_CLASS_STUDENT 29. Inserting a member anywhere shifts every later number, which changes
        /// the meaning of any value kept as an int.
        /// </summary>
        SPIRIT_POWERUP,
        SKILL_POWERUP,
        BODY_POWERUP,
        KNIFETYPE_POWERUP,
        GUNTYPE_POWERUP,
        BOMBTYPE_POWERUP,
        CHEMICALTYPE_POWERUP,
        TRAPTYPE_POWERUP,
        HEALTYPE_POWERUP,
        MAN_POWERUP,
        WOMAN_POWERUP,

        // クリティカル発生率アップ
        COMBO_POWERUP,				// コンボボーナス発生率アップ
        HPDOWN_POWERUP,				// HPダウンクリティカルボーナス

        // 特殊なダメージ無効状態の追加
        NO_INSTANT_DEATH,			// 即死無効
        HPMAX_DMGCUT,				// HP満タンの時にダメージ半減

        // TURN開始ごとの自動回復
        TURNSTART_REGENE,			// ターン開始時HP微回復

        // 属性　ＨＰ上昇（男女・心技体攻撃タイプ）
        SPIRIT_HPUP,
        SKILL_HPUP,
        BODY_HPUP,
        KNIFETYPE_HPUP,
        GUNTYPE_HPUP,
        BOMBTYPE_HPUP,
        CHEMICALTYPE_HPUP,
        TRAPTYPE_HPUP,
        HEALTYPE_HPUP,
        MAN_HPUP,
        WOMAN_HPUP,
        HEAL_ENCLOSE,				// 回復量アップ
        E_CLASS_STUDENT,
    }


    public enum ePriorityCoef
    {
        hp_priority_coef = 0,
        atk_priority_coef,
        friend_priority_coef,
        element_priority_coef,
    };



    // SPスキル種類
    public enum eSPSkill
    {
        /// <summary>
        /// Implicit numbering continues from DMG_NORMAL = 0: DMG_WATER is 6, HEAL 7, CON_ALL_POISON
        /// 14, STATE_ATKUP 15, DMG_ALL_NORMAL 21, STATE_ATKUP_ALL 27, ABSOLUTE_CRITICAL 37,
        /// ITEM_CREATE_KNIFE 50, DMG_GUN_HORIZON 58 and FEVER_POINT_UP 63. The tables are keyed by
        /// the enum itself, so reordering members keeps lookups correct, but any value kept as an
        /// int changes meaning.
        /// </summary>
        NONE = -1, //指定無し

        DMG_NORMAL = 0, //ダメ・物理
        DMG_KNIFE,				// ダメ・刃物
        DMG_GUN,					// ダメ・銃撃
        DMG_BOMB,				// ダメ・爆発
        DMG_CHEMICAL,			// ダメ・化学
        DMG_TRAP,				// ダメ・罠
        /// <summary>
        /// DMG_WATER has no row in the effect-type, trigger, scope or genre tables, so every skill
        /// getter throws KeyNotFoundException for it, even though eAttackType.WATER has effect and
        /// sound rows.
        /// </summary>
        DMG_WATER,				// ダメ・水

        HEAL,//HP回復
        HEAL_POINT,		    	// HP回復・ポイント
        HEAL_CONF,				// HP回復・状態別
        CURE,//状態回復

        /// <summary>
        /// Only CON_POISON, CON_PARALYSIS and CON_BIND have rows in the condition table, giving
        /// POISON, PARALYSIS and BIND; GetSkillCondition throws for every other skill.
        /// </summary>
        CON_POISON, 			// 状態異常・毒
        CON_PARALYSIS,			// 状態異常・麻痺
        CON_BIND,				// 状態異常・攻撃防御低下

        /// <summary>
        /// Like DMG_WATER, CON_ALL_POISON has no row in the trigger, scope or genre tables, and
        /// none in the condition table either.
        /// </summary>
        CON_ALL_POISON,			// 状態異常・全体毒

        STATE_ATKUP,			// ステ・自分用
        STATE_ATKDOWN,			// 相手用・ステ
        STATE_SPEEDUP,			// ステ・速度アップ
        STATE_SPEEDDOWN,		// 相手用・ステ速度

        STATE_ALLUP,			// ステ・両者
        STATE_ALLDOWN,			// ステ・両者

        /// <summary>
        /// GetSkillEftType maps each of the six DMG_ALL_ skills to the attack type of the matching
        /// single-target skill, so DMG_ALL_GUN and DMG_GUN both give GUN. They are also the only
        /// NOW-trigger skills.
        /// </summary>
        DMG_ALL_NORMAL,			// ダメ・敵全体・物理
        DMG_ALL_KNIFE,		    // ダメ・敵全体・刃物
        DMG_ALL_GUN,			    // ダメ・敵全体・銃撃
        DMG_ALL_BOMB,			// ダメ・敵全体・爆発
        DMG_ALL_CHEMICAL,		// ダメ・敵全体・化学
        DMG_ALL_TRAP,			// ダメ・敵全体・罠

        STATE_ATKUP_ALL,			// 状態アタックアップ・味方全体
        STATE_ATKUP_ALL_SPIRIT,	// 状態アタックアップ・味方全体・心
        STATE_ATKUP_ALL_SKILL,       // 状態アタックアップ・味方全体・技
        STATE_ATKUP_ALL_BODY,        // 状態アタックアップ・味方全体・体
        STATE_ATKUP_ALL_KNIFE,       // 状態アタックアップ・味方全体・刃物
        STATE_ATKUP_ALL_GUN,		    // 状態アタックアップ・味方全体・銃撃
        STATE_ATKUP_ALL_BOMB,        // 状態アタックアップ・味方全体・爆発
        STATE_ATKUP_ALL_CHEMICAL,	// 状態アタックアップ・味方全体・化学
        STATE_ATKUP_ALL_TRAP,		// 状態アタックアップ・味方全体・罠
		STATE_ATKUP_ALL_HEAL,       // 状態アタックアップ・味方全体・回復

		/// <summary>
		/// ABSOLUTE_CRITICAL has SIMPLE scope while the ten that follow have ALL. All eleven are
		/// PRE-trigger skills of the STATE genre.
		/// </summary>
		ABSOLUTE_CRITICAL,				// クリティカル発動・自分のみ
		ABSOLUTE_CRITICAL_ALL,			// クリティカル発動・味方全体
		ABSOLUTE_CRITICAL_ALL_SPIRIT,	// クリティカル発動・味方全体・心
		ABSOLUTE_CRITICAL_ALL_SKILL,	// クリティカル発動・味方全体・技
		ABSOLUTE_CRITICAL_ALL_BODY,		// クリティカル発動・味方全体・体
		ABSOLUTE_CRITICAL_ALL_KNIFE,	// クリティカル発動・味方全体・刃物
		ABSOLUTE_CRITICAL_ALL_GUN,		// クリティカル発動・味方全体・銃撃
		ABSOLUTE_CRITICAL_ALL_BOMB,		// クリティカル発動・味方全体・爆発
		ABSOLUTE_CRITICAL_ALL_CHEMICAL,	// クリティカル発動・味方全体・化学
		ABSOLUTE_CRITICAL_ALL_TRAP,		// クリティカル発動・味方全体・罠
		ABSOLUTE_CRITICAL_ALL_HEAL,		// クリティカル発動・味方全体・回復

		PLAYER_STATE_DMG_CUT_ALL_TURN,	// プレイヤー被ダメージ減衰・ターン数専用
		PLAYER_STATE_DMG_CUT_ALL_CNT,	// プレイヤー被ダメージ減衰・ターン回数専用

        /// <summary>
        /// Eight item-creation skills, each LATE, SIMPLE and ITEM_CREATE. There is none for TV, the
        /// ninth eItemType.
        /// </summary>
        ITEM_CREATE_KNIFE,			//アイテム発生・ナイフ
        ITEM_CREATE_GUN,				//アイテム発生・銃撃
        ITEM_CREATE_BOMB,			//アイテム発生・爆発
        ITEM_CREATE_CHEMICAL,		//アイテム発生・化学
        ITEM_CREATE_TRAP,			//アイテム発生・罠
        ITEM_CREATE_HEAL,			//アイテム発生・回復
        ITEM_CREATE_BOOK,			//アイテム発生・教科書
        ITEM_CREATE_PUDDLE,			//アイテム発生・水たまり

		/// <summary>
		/// The three shaped attacks are the only GROUP-scope skills. They belong to the DMG genre
		/// and map to GUN, GUN and BOMB in the effect-type table.
		/// </summary>
		DMG_GUN_HORIZON,             // ダメ・水平銃撃
		DMG_GUN_VERTICAL,            // ダメ・垂直銃撃
		DMG_BOMB_CIRCLE,             // ダメ・爆発光
        /// <summary>
        /// CURE_POISON_ENCLOSE shares the CURE genre with CURE but is PRE-trigger, where CURE is
        /// LATE.
        /// </summary>
        CURE_POISON_ENCLOSE,    // 状態回復・毒
        /// <summary>
        /// START_COMBO_PLUS and FEVER_POINT_UP are the only OTHER-genre skills; both are PRE and
        /// SIMPLE.
        /// </summary>
        START_COMBO_PLUS,       // コンボボーナス
        FEVER_POINT_UP,

    }

    // SPスキルの実行タイミング
    public enum eSPSkillTrg
    {
        /// <summary>
        /// Values are NONE -1, NOW 0, PRE 1, LATE 2 and MOVE 3.
        /// </summary>
        NONE = -1,//発動された
        NOW,//発動される予定（ＮＯ：単発專用）
        PRE,//発動される前
        LATE,//発動した後最後の最後
        MOVE, //演出中に発動
    }


    public enum eCondition
    {
        /// <summary>
        /// NONE has no effect row, so GetConditionEftName(NONE) throws. The UI effect table has a
        /// row only for BIND, so GetConditionUIEftName also throws for POISON, PARALYSIS and HIDE.
        /// </summary>
        NONE = 0,
        POISON = 1,			// 毒
        PARALYSIS = 2,		// 麻痺
        BIND = 3,			// 攻撃防御低下
        /// <summary>
        /// HIDE has an effect row, but no skill leads to it through the condition table.
        /// </summary>
        HIDE = 4,			// 赤トレカ用未観測連鎖状態
    }

    public enum eTreasure
    {
        NONE = -1,
        SUPER_RARE = 0, // リミブレカード
        RARE = 1,       // レア
        NORMAL = 2,     // ノーマル
        COIN = 3,      // コイン
        PLAYER_CAGE = 4,        // キャラ檻
    }


    public enum eEnemyType
    {
        NONE = -1,
        ZAKO = 0,       // 雑魚
        BOSS = 1,       // ボス
    }

    public enum eEnemyCategory
    {
        NONE = -1,
        // ヒトタイプ
        MAN = 0,        // 男性
        /// <summary>
        /// MAN, WOMAN and KORO all equal 0, so they cannot be told apart once stored. ToString or
        /// Enum.GetName for 0 may return any of the three, and a switch cannot use two of them as
        /// separate case labels.
        /// </summary>
        WOMAN = 0,      // 女性
        KORO = 0,       // 子供
        HUMAN = 1,      // ヒトのおおざっぱ分け
        // 怪人
        MONSTER = 2,
        MON_JAP = 3,    // 妖怪
        MON_MAT = 4,    // 数学
        MON_SCI = 5,    // 理科
        MON_SOC = 6,    // 社会
        MON_ENG = 7,    // 英語
        // Behaviour groups read from the same column of the enemy setting
        AUTO = 8,       // ranged attacker that waits for its attack animation
        /// <summary>
        /// BOSS is 9 here while eEnemyType.BOSS is 1; the two enums share the name but not the
        /// number.
        /// </summary>
        BOSS = 9,       // boss: keeps its animation while moving
        PATI = 10,      // never turns its animation with the move direction
        NORMAL = 11,    // hits with no attack-type effect
    }

    /// <summary>
    /// Enemy move codes (mEnemyMoveType) beyond the ones the setting gives; SetMoveDelegate
    /// treats them as no movement.
    /// </summary>
    public enum eEnemyMove
    {
        /// <summary>
        /// SCREEN_OUT is 11, the same number as eEnemyCategory.NORMAL.
        /// </summary>
        SCREEN_OUT = 11,    // leaving the field (escape)
    }

    /// <summary>Named mChrF bits (the CHRF word) tested by the field checks.</summary>
    public enum eBitChrPattern : uint
    {
        /// <summary>
        /// Each member equals a CHRF constant, so casting to uint and testing with &amp; against a
        /// CHRF word checks the same bit: CHR_SLEEP is bit 0, CHR_DRAW bit 29 and CHR_ATTERR bit
        /// 31. The uint base type is needed because CHR_ATTERR's value does not fit in int.
        /// </summary>
        CHR_SLEEP = CHRF.NOACTIVE,      // stopped: no moving, no bounds
        CHR_DRAW = CHRF.ENENTRY,        // on the field and alive
        CHR_ATTERR = CHRF._31,          // held by an attack error: no moving
    }

    /// <summary>Named mNotF bits (the NOTF word).</summary>
    public enum eBitNotPattern : uint
    {
        /// <summary>
        /// NOVTAB equals NOTF.HITWALL, bit 21 (0x00200000).
        /// </summary>
        NOVTAB = NOTF.HITWALL,          // no field bounds (while entering from outside)
    }


    public enum eEND_ANIM
    {
        STAND = 0,
        SIT = 1,
        FLOAT = 2
    }

    // ガード種別
    public enum eGUARDTYPE
    {
        MANUAL = 0,
        AUTO = 1,
        HI_MID = 2,
        LOW = 3,
        CONTINUE = 4,
        RANDOM = 5,
        AUTOABS = 6,
        DISABLE = 7,
        GPNTONLY = 8,
        HI_LOW = 9,
    }

    // アイテム種別
    public enum eItemType
    {
        /// <summary>
        /// Each item table has a row for every type from KNIFE to TV and none for NONE, so the
        /// prefab, effect-type and exec getters all throw KeyNotFoundException on NONE.
        /// </summary>
        NONE = -1,
        KNIFE = 0,
        /// <summary>
        /// Prefab numbers do not follow enum order: GRENADE gives item_0003 and AIRGUN gives
        /// item_0002. GetItemEfcType(GRENADE) returns BOMB, and GetAttackEftName(BOMB) then returns
        /// eff_cm_0002_00.
        /// </summary>
        GRENADE = 1,
        AIRGUN = 2,
        POISON = 3,
        ROPE = 4,
        /// <summary>
        /// LUNCHBOX and TV are the only types whose exec flag is true.
        /// </summary>
        LUNCHBOX = 5,
        /// <summary>
        /// BOOK, PUDDLE and TV map to eAttackType.NONE. Their effect and sound lookups therefore
        /// use NONE's rows, and GetAttackTypeIcon would throw for them.
        /// </summary>
        BOOK = 6,
        PUDDLE = 7,
        TV = 8,
    }

    public enum eTAKEON
    {
        /// <summary>
        /// Every value is negative, from -1 down to -4.
        /// </summary>
        DEFAULT = -1,
        NONE = -2,
        FLOATOFF = -3,
        DISABLE = -4,
    }

    public enum eTeam
    {
        /// <summary>
        /// NUM equals the count of the two teams above it, 2.
        /// </summary>
        _1P = 0,
        _2P = 1,
        NUM = 2,
    }



    // スキルの効果対象範囲
    public enum eSkillScope
    {
        /// <summary>
        /// Values run NONE -1, SELF 0, ALL_ATTACKER 1, ALL_ENEMY 2, SIMPLE 3, ALL 4, GROUP 5.
        /// </summary>
        NONE = -1,
        SELF,			// 自分自身に
        ALL_ATTACKER, 	// 戦いに参加している味方全員に
        ALL_ENEMY,   	// 敵全員に
        SIMPLE,		    // 単体
        ALL,			// 全体
        GROUP,		    // グループ
    }
    // スキルのジャンル
    public enum eSkillGenre
    {
        /// <summary>
        /// Values are NONE -1, then DMG 0 through OTHER 6; the genre table uses every member except
        /// NONE.
        /// </summary>
        NONE = -1,
        DMG,			// ダメージ系
        HEAL,			// 回復系
        CURE,			// 状態回復系
        STATE,			// 状態系
        CONDITION,		// 状態異常系
        ITEM_CREATE,	// アイテム生成系
        OTHER,			// その他
    }

    // フリック用のボタン
    public enum eFlickButton
    {
        NONE = -1,
        /// <summary>
        /// Implicit numbering from FL_L2M = 0 makes FL_NUM 13, the count of the entries before it.
        /// Only one D entry, FL_D_LEFT, exists.
        /// </summary>
        FL_L2M,
        FL_M2L,
        FL_M2S,
        FL_S2M,
        FL_L2S,
        FL_S2L,
        FL_L_UP,
        FL_L_DOWN,
        FL_L_LEFT,
        FL_L_RIGHT,

        FL_S_UP,
        FL_S_DOWN,
        FL_D_LEFT,
        FL_NUM,
    }

    public enum eButton
    {
        NONE = -1,
        L = 0,
        M = 1,
        S = 2,
        D = 3,
        /// <summary>
        /// NUM is 4, the count of L, M, S and D.
        /// </summary>
        NUM=4,

    }

    public enum eAnmWait
    {
        /// <summary>
        /// No explicit values, so NONE is 0 and each following member adds one, ending with VJOBEND
        /// at 22.
        /// </summary>
        NONE,
        STOP,
        MOTEND,
        TAKEON,
        FALL,
        ATKEND,
        ATKHIT,
        STIFFDMG,
        STIFFGUARD,
        STIFFUKEMI,
        STIFFDOWN,
        SCREENOUT,
        WALL,
        JOSTLE1,
        JOSTLE2,
        CHRJOSTLE,
        SCREENOUT2,
        VCOMBOSYNC,
        PADHOLD,
        HOMINGARRIVAL,
        HOMINGPADHOLD,
        HOMINGBEZIER,
        VJOBEND,
    }

    public enum eJoint
    {
        /// <summary>
        /// JointTbl uses this numbering as an array index into mJointTbl, so inserting or moving a
        /// member needs the same change there. J_NULL at -1 is not a valid index.
        /// </summary>
        J_NULL = -1,
        J_Y = 0,
        J_X,
        J_Z,
        J_HIP,

        J_WAIST,
        J_BREAST,
        J_NECT,
        J_HEAD,

        J_SHOULL,
        J_HARML,
        J_LARML,
        J_HANDL,

        J_SHOULR,
        J_HARMR,
        J_LARMR,
        J_HANDR,

        J_HLEGL,
        J_LLEGL,
        J_FOOTL,

        J_HLEGR,
        J_LLEGR,
        J_FOOTR,

        /// <summary>
        /// J_BASEMAX is 22 and J_WEAPON_0 follows it at 23.
        /// </summary>
        J_BASEMAX,

        J_WEAPON_0

    }

    public enum eSTIFF
    {
        DMG = 0,			// ダメージ
        GUARD,				// ガード
        UKEMI,			    // 受身
        DOWN,			    // ダウン

        /// <summary>
        /// NONE is 4 and MAX is 5, so MAX counts NONE among the entries before it.
        /// </summary>
        NONE,               // 無し
        MAX,
    }

    public enum eSPATKCHK
    {
        /// <summary>
        /// Implicit numbering from BASIC = 0 runs through NODEFAULT = 5.
        /// </summary>
        BASIC = 0,	// 基本条件（攻撃属性、動作有り無し）
        NORSAME,		// 通常（基本条件の補助。チーム判定）
        NORMAL,		// 通常
        ATTACK,		// 攻撃
        DAMAGE,		// ダメージ
        NODEFAULT,	// デフォルト動作中SPスキルを使ってよい
    }

}
