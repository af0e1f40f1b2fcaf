/*
 * Holds the current quest's map, part and quest numbers and its matching details as a singleton,
 * fills them from a QuestCheckTelegram, and builds a component name from them; LSUser_Quest lists
 * the data-loading components the quest needs.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public class Quest : LocationDefault<Quest>	// singleton
{
	QuestCheckTelegram mQuestCheckTelegram;
	public int  stage_sub_number;	// quest id number
	public int  stage_number;	// part id
	public int  categ_number;	// map number

	public QuestCheckTelegram questtelegram
	{
		get { return mQuestCheckTelegram; }
		set
		{
			// The telegram is stored before its fields are copied, so later changes to the
			// telegram don't reach these copies, and a null value is stored and then throws.
			mQuestCheckTelegram = value;
			categ_number = value.mapid;
			stage_number = value.partid;
			stage_sub_number = value.questid;
			matchingflg = value.matchingflg;
			vsid = value.vsid;
			host = value.host;
			roomid = value.roomid;
			MatchingId = value.MatchingId;
		}
	}

	public bool matchingflg;
	public string vsid;
	public bool host;
	public string roomid;
	public uint MatchingId = 0;

	public bool IsFirstTutorialStage()
	{
		// The fields default to 0, so this is also true before any telegram is assigned.
		if( this.categ_number == 0
		&&  this.stage_number == 0
		&&  this.stage_sub_number == 0 )
		{
			return true;
		}
		return false;
	}

	public bool IsSecondTutorialStage()
	{
		return false;
	}

	public int QuestInstanceID = 0;

	// 設定される前から読まれる...
	public TreasureBox treasureBoxList = new TreasureBox();
	public ChallengeQuest ChallengeQuestData = new ChallengeQuest();

	public Savedata_OtherSettings mSavedataOther = new Savedata_OtherSettings();

	private static string stage_name_format = @"{0}_{1:d3}_{2:d3}_{3:d3}";

	public override string AutoComponentName()
	{
		// With name "Quest" and numbers 1, 2 and 3 this gives "Quest_001_002_003"; d3 pads to
		// three digits but doesn't cut longer numbers.
		return string.Format( stage_name_format, base.name, categ_number, stage_number, stage_sub_number );
	}

	protected override ILoadStreamUserCollection<Quest> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<Quest>;
	}

	private System.Object _collection;
	private System.Object collection { get {
			if( _collection == null )
			{
				_collection = new LSUser_Quest<Quest> {
					gameObject = LocationEntityBase<Quest>.getInstance().gameObject // singleton
				};
			}
			return _collection;
	}}
}


public class LSUser_Quest<T> : ILoadStreamUserCollection<T>
{
		public override Type[] List()
		{
				// A new array is built on every call.
				return new Type[]{
						typeof(LoadJsons_AttackMenusetting),// 攻撃メニュー設定
						typeof(LoadJsons_Labelingsetting),// ラベリング設定
						typeof(LoadJsons_Particlesetting),// パーティクル設定
						typeof(LoadJsons_EnemySetting),// 敵設定 ( 敵のパラメータを参照する )
						typeof(LoadJsons_PlayerSetting),// プレイヤー設定
						typeof(LoadJsons_TreasureParamSetting),// 宝箱パラメータ設定
						typeof(LoadJsons_StageName),	// ステージ名称ファイル
						typeof(LoadJsons_MemberSkillSetting),// メンバースキル設定
						typeof(LoadJsons_LeaderSkillSetting),// リーダースキル設定
						typeof(LoadJsons_TeamSkillSetting),	// チームスキル設定
						typeof(LoadJsons_ActiveSkillSetting),// アクティブスキル設定
						typeof(LoadJsons_VoiceSetting),// ボイス設定
						typeof(LoadJsons_MstMonster),// マスターモンスター
				};
		}
}
