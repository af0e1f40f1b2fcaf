/*
 * Holds the parameter set for one enemy: resource and asset bundle names, hit points, scale, base
 * combat stats, inertia and speed, entry placement, AI, movement and attack behaviour,
 * status-ailment types, speech lines, voices and trigger values. Each value is a plain get/set
 * property. Most are backed by a private field whose initializer supplies the default that stays
 * in place until something assigns a new value. No setter validates a value or links it to
 * another, so every value is stored exactly as given. Clone returns a member-wise copy, so a
 * caller can adjust one enemy's settings without touching the source object.
 */
using System;

using UnityEngine;

[ System.Serializable ]
public class EnemySetting: ISetting
{
		//						\enum.txt 参照
		public string		resource { get ; set ; }	//0	リソース名	文字列
		/// <summary>
		/// Auto-properties such as resource and assetbundle start as null, unlike the field-backed
		/// strings below, which start as empty or as a fixed placeholder.
		/// </summary>
		public string		assetbundle { get ; set ; }	//1	アセットバンドル	0
		/// <summary>
		/// Unlike the field-backed numbers, hitpoint has no initializer and starts at 0.
		/// </summary>
		public int			hitpoint { get ; set ; }	//4	HP数値	数値	[=readJsons(fbjsondata, "この行の1行目.col4")]
		/// <summary>
		/// Scale is kept as one comma-separated string of three numbers, default "1,1,1"; nothing
		/// in this class splits or checks it.
		/// </summary>
		private string		mScale = "1,1,1";	//5	スケール値	0.1,1.0,1.0	1,1,1
		/// <summary>
		/// Reads and writes mScale directly, with no parsing or validation, so a malformed string
		/// is stored as given.
		/// </summary>
		public string scale
		{
			get{ return mScale; }
			set{ mScale = value; }
		}
		/// <summary>
		/// Base attack and defence default to 300 and 100 when no value is assigned.
		/// </summary>
		private float		mAttack		= 300f		;	public float attack		{ get{ return mAttack		; } set{ mAttack		= value;} }	//10	基礎攻撃力	数値	0
		private float		mDefence	= 100f		;	public float defence	{ get{ return mDefence		; } set{ mDefence		= value;} }	//11	基礎防御力	数値	20
		/// <summary>
		/// Both inertia defaults are negative (-60 and -4); they are stored as-is, with no sign or
		/// range check.
		/// </summary>
		private float		mAccel		= -60f		;	public float accel		{ get{ return mAccel		; } set{ mAccel		= value;} }	//12	慣性	数値	(5,20,5,20)
		private float		mAccelSecond= -4f		;	public float accelSecond{ get{ return mAccelSecond	; } set{ mAccelSecond	= value;} }	//13	慣性	数値	(5,20,5,20)
		/// <summary>
		/// Top speed defaults to 20 and its separate coefficient to 1.5; the class keeps the two
		/// apart and computes no combined speed.
		/// </summary>
		private float		mSpeedMax	= 20f		;	public float speedMax	{ get{ return mSpeedMax		; } set{ mSpeedMax		= value;} }	//14	歩き速さ(m/s)	0	3
		private float		mSpeedMaxCoefficient=1.5f;	public float speedMaxCoefficient{ get{ return mSpeedMaxCoefficient; } set{ mSpeedMaxCoefficient = value;} }//15	走り速さ(m/s)	0	10
		/// <summary>
		/// sex and chrType start as empty strings, not null, so an enemy that never had them set
		/// still compares as an empty value.
		/// </summary>
		private string		mSex = string.Empty		;	public string sex		{ get{ return mSex		; } set{ mSex		= value; } }	//20	性別	[ man ,woman]	men
		private string		mChrType = string.Empty	;	public string chrType	{ get{ return mChrType	; } set{ mChrType	= value; } }	//22	キャラクター登場種別	[init、appearance、call、appearanceboss]	init
		/// <summary>
		/// instance and masterjson are auto-properties, so they start as null rather than empty.
		/// </summary>
		public string		instance	{ get ; set ; }		//23	インスタンス	[instance、unit]	unit

		public string		masterjson	{ get ; set ; }		//30	参照マスタデータ	文字列	なし
		/// <summary>
		/// chrName and appEnemyType are separate fields with the same empty default; setting one
		/// leaves the other unchanged.
		/// </summary>
		private string			mChrName = string.Empty	;	public string chrName	{ get{ return mChrName	; } set{ mChrName	= value; } }	//32	名前	文字列	火力発電機
		private string			mAppEnemyType = string.Empty;	public string appEnemyType{ get{ return mAppEnemyType; } set{ mAppEnemyType= value; } }	//-	敵種別	文字列	火力発電機
		//　ここから下32デフォルトじゃない行
		private int		mElement = 0				;	public int element		{ get{ return mElement		; } set{ mElement		= value; } }	//17	属性	数値	火
		/// <summary>
		/// Attack-turn values default to 2 for the first turn and 3 for the maximum; the class does
		/// not relate the two when either is set.
		/// </summary>
		private int		mAtkTurnFirst = 2			;	public int atkTurnFirst	{ get{ return mAtkTurnFirst		; } set{ mAtkTurnFirst	= value; } }
		private int		mAtkTurnMax = 3				;	public int atkTurnMax	{ get{ return mAtkTurnMax		; } set{ mAtkTurnMax	= value; } }
		/// <summary>
		/// Treasure kind starts empty and treasure money starts at 100.
		/// </summary>
		private string	mTreasureKindID = string.Empty;	public string treasureKindID{get{ return mTreasureKindID; }set{ mTreasureKindID = value; } }
		private int		mTreasureMoney = 100		;	public int treasureMoney{get{ return mTreasureMoney	; }set{ mTreasureMoney = value;  } }
		/// <summary>
		/// All four SP skill slots default to the same "sp_skill_none" string, so an enemy with no
		/// skills assigned still has four non-null IDs.
		/// </summary>
		private string	mSPSkillID1 = "sp_skill_none";	public string spSkillID1{get{ return mSPSkillID1	; }set{ mSPSkillID1	 = value;  } }	//50	SPスキルID	文字列	sp_skill_none
		private string	mSPSkillID2 = "sp_skill_none";	public string spSkillID2{get{ return mSPSkillID2	; }set{ mSPSkillID2	 = value;  } }	//51	SPスキルID	文字列	sp_skill_none
		private string	mSPSkillID3	= "sp_skill_none";	public string spSkillID3{get{ return mSPSkillID3	; }set{ mSPSkillID3	 = value;  } }	//52	SPスキルID	文字列	sp_skill_none
		private string	mSPSkillID4	= "sp_skill_none";	public string spSkillID4{get{ return mSPSkillID4	; }set{ mSPSkillID4	 = value;  } }	//53	SPスキルID	文字列	sp_skill_none

		/// <summary>
		/// All six entry values are stored whatever the entry type is, and the float and int
		/// parameters all default to 0.
		/// </summary>
		private int		mEntryType	= 0							;	public int entryType	{ get{ return mEntryType	; } set{ mEntryType	 = value;  } }	//70  敵シンボル作成タイプ　0:固定 1:固定引数 2:ランダム 3:固定スクリプト指定 4:ランダムスクリプト指定
		private int		mEntryIndex	= 0							;	public int entryIndex	{ get{ return mEntryIndex	; } set{ mEntryIndex = value; } }	//71  敵シンボル作成Index
		private float	mEntryParamF0 = 0.0f						;	public float entryParamF0{ get{ return mEntryParamF0; }set{ mEntryParamF0 = value;  } }	//72  固定引数系(for_x、for_y、for_z)
		private float	mEntryParamF1 = 0.0f						;	public float entryParamF1{ get{ return mEntryParamF1; }set{ mEntryParamF1 = value;  } }	//73  固定引数系(for_x、for_y、for_z)
		private int		mEntryParamI0 = 0							;	public int entryParamI0	{ get{ return mEntryParamI0; }set{ mEntryParamI0 = value;  } }	//74  固定引数系(for_count)
		private int		mEntryParamI1 = 0							;	public int entryParamI1	{ get{ return mEntryParamI1; }set{ mEntryParamI1 = value;  } }	//75  固定引数系(for_count)

		/// <summary>
		/// Of the AI values, only the second AI parameter defaults to 1; the type, sub type and
		/// first parameter default to 0.
		/// </summary>
		private int		mEnemyAIType = 0							;	public int enemyAIType		{ get{ return mEnemyAIType		; } set{ mEnemyAIType		= value; }	}	//80 敵AIタイプ
		private int		mEnemyAITypeSub	= 0							;	public int enemyAIType_sub	{ get{ return mEnemyAITypeSub	; } set{ mEnemyAITypeSub	= value; }	}	//81 敵AIサブタイプ
		private int		mAIParam00 = 0								;	public int enemyAIParamI0	{ get{ return mAIParam00		; } set{ mAIParam00			= value; }	}	//82 敵AI引数0
		private int		mAIParam01 = 1								;	public int enemyAIParamI1	{ get{ return mAIParam01		; } set{ mAIParam01			= value; }	}	//83 敵AI引数1
		/// <summary>
		/// The movement, movement SUB, attack and attack SUB groups share one shape: a type int
		/// (default 0), a speed correction float (default 1), two int parameters (default 0) and
		/// two float parameters (default 1).
		/// </summary>
		private int		mEnemyMoveType = 0							;	public int enemyMoveType	{ get{ return mEnemyMoveType	; } set{ mEnemyMoveType		= value; }	}	//84 敵移動タイプ
		private float	mEnemyMoveSpdConf = 1f						;	public float enemyMoveSpdConf { get{ return mEnemyMoveSpdConf; }set{ mEnemyMoveSpdConf = value; } }	//85 移動速度補正
		private int		mEnemyMoveParamI0 = 0						;	public int enemyMoveParamI0	{ get{ return mEnemyMoveParamI0 ; } set{ mEnemyMoveParamI0	= value; }	}	//86 移動引数0
		private int		mEnemyMoveParamI1 = 0						;	public int enemyMoveParamI1	{ get{ return mEnemyMoveParamI1 ; } set{ mEnemyMoveParamI1	= value; }	}	//87 移動引数1
		private float	mEnemyMoveParamF0 = 1.0f					;	public float enemyMoveParamF0{get{ return mEnemyMoveParamF0 ; } set{ mEnemyMoveParamF0	= value; }	}	//88 移動引数2
		private float	mEnemyMoveParamF1 = 1.0f					;	public float enemyMoveParamF1{get{ return mEnemyMoveParamF1 ; } set{ mEnemyMoveParamF1	= value; }	}	//89 移動引数3
		/// <summary>
		/// The SUB movement group repeats the main group field for field with identical defaults,
		/// but the values are stored independently.
		/// </summary>
		private int		mEnemyMoveTypeSub = 0						;	public int enemyMoveTypeSub			{ get{ return mEnemyMoveTypeSub		; } set { mEnemyMoveTypeSub		 = value;}		}	//90 敵移動タイプSUB
		private float	mEnemyMoveSpdConfSub = 1f					;	public float enemyMoveSpdConfSub	{ get{ return mEnemyMoveSpdConfSub; } set { mEnemyMoveSpdConfSub = value; }		}	//91 移動速度補正SUB
		private int		mEnemyMoveParamSubI0 = 0					;	public int enemyMoveParamSubI0		{ get{ return mEnemyMoveParamSubI0 ; } set { mEnemyMoveParamSubI0= value;}		}	//92 移動引数0SUB
		private int		mEnemyMoveParamSubI1 = 0					;	public int enemyMoveParamSubI1		{ get{ return mEnemyMoveParamSubI1 ; } set { mEnemyMoveParamSubI1= value;}		}	//93 移動引数1SUB
		private float	mEnemyMoveParamSubF0 = 1.0f					;	public float enemyMoveParamSubF0	{ get{ return mEnemyMoveParamSubF0 ; } set { mEnemyMoveParamSubF0= value;}		}	//94 移動引数2SUB
		private float	mEnemyMoveParamSubF1 = 1.0f					;	public float enemyMoveParamSubF1	{ get{ return mEnemyMoveParamSubF1 ; } set { mEnemyMoveParamSubF1= value;}		}	//95 移動引数3SUB
		private int		mEnemyAttackType = 0						;	public int enemyAttackType		{ get{ return mEnemyAttackType ; } set { mEnemyAttackType= value; } }	//96 敵攻撃タイプ
		private float	mEnemyAttackConf = 1f						;	public float enemyAttackConf	{ get{ return mEnemyAttackConf ; } set { mEnemyAttackConf= value; } }	//97 敵攻撃速度補正
		private int		mEnemyAttackParamI0 = 0						;	public int enemyAttackParamI0	{ get{ return mEnemyAttackParamI0 ; } set { mEnemyAttackParamI0= value; } }	//98 敵攻撃引数0
		private int		mEnemyAttackParamI1 = 0						;	public int enemyAttackParamI1	{ get{ return mEnemyAttackParamI1 ; } set { mEnemyAttackParamI1= value; } }	//99 敵攻撃引数1
		private float	mEnemyAttackParamF0 = 1.0f					;	public float enemyAttackParamF0	{ get{ return mEnemyAttackParamF0 ; } set { mEnemyAttackParamF0= value; } }	//100 敵攻撃引数2
		private float	mEnemyAttackParamF1 = 1.0f					;	public float enemyAttackParamF1	{ get{ return mEnemyAttackParamF1 ; } set { mEnemyAttackParamF1= value; } }	//101 敵攻撃引数3
		/// <summary>
		/// The attack group ends with a status-ailment string that defaults to "NONE".
		/// </summary>
		private string	mBadConditionAtkType = "NONE";public string badConditionAtkType{get{return mBadConditionAtkType ;} set { mBadConditionAtkType= value; } }	//102 状態異常攻撃引数
		/// <summary>
		/// The SUB attack group mirrors the main attack group, including its own ailment string.
		/// </summary>
		private int		mEnemyAttackTypeSub = 0						;	public int enemyAttackTypeSub	{ get{ return mEnemyAttackTypeSub ; } set { mEnemyAttackTypeSub= value; } }	//103 敵攻撃タイプSUB
		private float	mEnemyAttackConfSub = 1f					;	public float enemyAttackConfSub	{ get{ return mEnemyAttackConfSub ; } set { mEnemyAttackConfSub= value; } }	//104 敵攻撃速度補正SUB
		private int		mEnemyAttackParamSubI0 = 0					;	public int enemyAttackParamSubI0{ get{ return mEnemyAttackParamSubI0 ; } set { mEnemyAttackParamSubI0= value; } }	//105 敵攻撃引数0SUB
		private int		mEnemyAttackParamSubI1 = 0					;	public int enemyAttackParamSubI1{ get{ return mEnemyAttackParamSubI1 ; } set { mEnemyAttackParamSubI1= value; } }	//106 敵攻撃引数1SUB
		private float	mEnemyAttackParamSubF0 = 1.0f				;	public float enemyAttackParamSubF0{get{ return mEnemyAttackParamSubF0 ; } set { mEnemyAttackParamSubF0= value; } }	//107 敵攻撃引数2SUB
		private float	mEnemyAttackParamSubF1 = 1.0f				;	public float enemyAttackParamSubF1{get{ return mEnemyAttackParamSubF1 ; } set { mEnemyAttackParamSubF1= value; } }	//108 敵攻撃引数3SUB
		private string	mBadConditionAtkTypeSub = "NONE";public string badConditionAtkTypeSub { get { return mBadConditionAtkTypeSub; } set { mBadConditionAtkTypeSub = value; } }//109 状態異常攻撃数SUB
		/// <summary>
		/// The six speech lines default to the same placeholder text; slots 00 to 05 match the six
		/// voice entries below, which carry the same situation labels.
		/// </summary>
		private string	mEnemyWords00 = "セリフ"					;	public string	enemyWords00 { get{ return mEnemyWords00; }   set{ mEnemyWords00 = value; }   }	//110	スキル発生中	文字列	セリフ
		private string	mEnemyWords01 = "セリフ"					;	public string	enemyWords01 { get{ return mEnemyWords01; }   set{ mEnemyWords01 = value; }   }	//111	スキル発動	文字列	セリフ
		private string	mEnemyWords02 = "セリフ"					;	public string	enemyWords02 { get{ return mEnemyWords02; }   set{ mEnemyWords02 = value; }   }	//112	被ダメージ中	文字列	セリフ
		private string	mEnemyWords03 = "セリフ"					;	public string	enemyWords03 { get{ return mEnemyWords03; }   set{ mEnemyWords03 = value; }   }	//113	戦闘不能時	文字列	セリフ
		private string	mEnemyWords04 = "セリフ"					;	public string	enemyWords04 { get{ return mEnemyWords04; }   set{ mEnemyWords04 = value; }   }	//114	スキル発動時	文字列	セリフ
		private string	mEnemyWords05 = "セリフ"					;	public string	enemyWords05 { get{ return mEnemyWords05; }   set{ mEnemyWords05 = value; }   }	//115	スキル発動時	文字列	セリフ
		/// <summary>
		/// Voice IDs default to "NONE" rather than to an empty string or null.
		/// </summary>
		private string	mEnemyVoice00 = "NONE"						;	public string	enemyVoice00 { get{ return mEnemyVoice00 ; }  set{ mEnemyVoice00  = value; }  }	//116	スキル発生中	文字列	セリフ
		private string	mEnemyVoice01 = "NONE"						;	public string	enemyVoice01 { get{ return mEnemyVoice01 ; }  set{ mEnemyVoice01  = value; }  }	//117	スキル発動	文字列	セリフ
		private string	mEnemyVoice02 = "NONE"						;	public string	enemyVoice02 { get{ return mEnemyVoice02 ; }  set{ mEnemyVoice02  = value; }  }	//118	被ダメージ中	文字列	セリフ
		private string	mEnemyVoice03 = "NONE"						;	public string	enemyVoice03 { get{ return mEnemyVoice03 ; }  set{ mEnemyVoice03  = value; }  }	//119	戦闘不能時	文字列	セリフ
		private string	mEnemyVoice04 = "NONE"						;	public string	enemyVoice04 { get{ return mEnemyVoice04 ; }  set{ mEnemyVoice04  = value; }  }	//120 スキル発動時
		private string	mEnemyVoice05 = "NONE"						;	public string	enemyVoice05 { get{ return mEnemyVoice05 ; }  set{ mEnemyVoice05  = value; }  }	//121 スキル発動時

		/// <summary>
		/// Without an initializer, the trigger type still starts at 0 by C# field defaults, the
		/// same as the explicit zeros on the next two fields.
		/// </summary>
		private int		mEnemyTriggerType							;	public int enemyTriggerType		{ get{ return mEnemyTriggerType  ; } set { mEnemyTriggerType = value; }  }
		private int		mEnemyTriggerTimer						=0	;	public int enemyTriggerTimer	{ get{ return mEnemyTriggerTimer ; } set { mEnemyTriggerTimer= value; }  }
		private int		mEnemyMoveLoopCount						=0	;	public int enemyMoveLoopCount	{ get{ return mEnemyMoveLoopCount; } set { mEnemyMoveLoopCount = value; }  }

		/// <summary>
		/// dmy is an auto-property and starts false.
		/// </summary>
		public bool		dmy			{ get ; set ; }		//xx	ダミーフラグ	数値	0

		//浅いコピーのメソッドだし
		public EnemySetting Clone()
		{
			// Every field declared in this class is a number, bool or string, so the member-wise
			// copy can be changed without affecting the original.
			return (EnemySetting)MemberwiseClone();
		}
}
