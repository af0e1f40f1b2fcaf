/*
 * Configures a player character loaded by the scene loader, in two stages. preAction rewrites the
 * load element from the PlayerSetting entry named by element.name, and in the first tutorial stage
 * swaps its asset bundle for a fixed monster's. After the base class has built the object,
 * PostAction copies stats and words into its AppCharacter, taken either from that monster's master
 * data or from the PlayerSetting entry. The three skill setup helpers read skill rows by id and
 * parse their string fields. Each built player is finally registered with the BattleSystem player
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static ChrDefine;
using ActionsOfVALVORIA;
using System.Globalization;

public class VALVORIAAppPlayer : VALVORIAAppCharacter
{
	public VALVORIAAppPlayer()
		:base()
	{
	}
	
	public override void preAction()
	{

		base.preAction();
		/* クエストシーンが初回チュートリアルの場合、ダミー用にプレイヤーチェンジを行う */
		if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
			//プレイヤー名が指定されていて
			if( element.name != null ) {
				Dictionary<string, MstMonster> monsterData = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();

				int monster_id = 0;
				// Maps the element name to a monster master key. Names not listed fall back to
				// 254, and Player02 takes whatever id Account's tutorial data reports.
				if ("Player03" == element.name || "Player11" == element.name || "Player12" == element.name) {
					monster_id = 153;
				} else if ("Player02" == element.name) {
					monster_id = Account.getTutorial.DecideCharIDGasya;
				} else if ("Player04" == element.name) {
					monster_id = 42;
				} else if ("Player05" == element.name) {
					monster_id = 70;
				} else if ("Player06" == element.name) {
					monster_id = 554;
				} else {
					monster_id = 254;
				}
				
				if( monster_id != 0 ) {
					// エレメントをアセットバンドル化する
					var _playerSetting = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
					if( _playerSetting.ContainsKey(element.name) )
					{
						 // The PlayerSetting fields are copied onto element first, so the monster
						 // bundle assigned below overrides any resource or assetbundle that copy
						 // wrote.
						 MyRefretion.convertRefrection<UriElement, PlayerSetting>(ref element, _playerSetting[element.name]);
					}

					// The master table is keyed by the id as a string, so 153 is looked up as
					// "153".
					MstMonster monster = monsterData[monster_id.ToString()];
					if( monster != null ) {
						Debug.Log("******************  {0},{1},{2}  ******************", element.name, monster_id, monster.assetbundle);
						element.resource = monster.assetbundle;
						element.assetbundle = monster.assetbundle;
					}
				}
			}
		} else {
			/*プレイヤー名が指定されていて*/
			if( element.name != null ) {
				/* エレメントをアセットバンドル化する */
				var _playerSetting = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
				
				if( _playerSetting.ContainsKey(element.name) )
				{
					 MyRefretion.convertRefrection<UriElement, PlayerSetting>(ref element, _playerSetting[element.name]);
					 // The resource is set after the reflection copy, so chrType wins over
					 // whatever that copy wrote to it.
					 element.resource = _playerSetting[element.name].chrType;
				}
			}
		}
	}
	
	public override void PostAction()
	{
		// The settings and the name are read before base.PostAction runs, and all later lookups
		// use _playername.
		var _playerSetting = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();	
		string _playername = element.name;
		
		base.PostAction();
		
		newpref.tag = "Players";
		AppCharacter c = newpref.GetComponent<AppCharacter>();
		
		// Players without a PlayerSetting entry keep the AppCharacter values as built, but they
		// are still added to the battle list below.
		if (_playerSetting.ContainsKey(_playername)) {
			if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
				//プレイヤー名が指定されていて
				if( element.name != null ) {
					Dictionary<string, MstMonster> monsterData = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();

					int monster_id = 0;
					if ("Player03" == element.name || "Player11" == element.name || "Player12" == element.name) {
						monster_id = 153;
					} else if ("Player02" == element.name) {
						monster_id = Account.getTutorial.DecideCharIDGasya;
					} else if ("Player04" == element.name) {
						monster_id = 42;
					} else if ("Player05" == element.name) {
						monster_id = 70;
					} else if ("Player06" == element.name) {
						monster_id = 554;
					} else {
						monster_id = 254;
					}

					if( monster_id != 0 ) {
						MstMonster monster = monsterData[monster_id.ToString()];
						if( monster != null ) {
							// In the tutorial the character takes the monster's own stats, and
							// only the level comes from PlayerSetting. The skill level is fixed at
							// 1, so the member skill setup keeps its base row.
							c.mChrName = monster.name;
							c.mAttack = monster.chara_mini_atk;
							c.mKillPower = monster.chara_mini_ap1;
							c.ChrType = monster.assetbundle;
							c.ChrAsset = monster.assetbundle;
							c.Chrkind = 0;
							c.mRare = monster.chara_rare;
							c.mElement = (ChrDefine.eElement)monster.chara_element;
							c.mAttackType = (ChrDefine.eAttackType)monster.card_type;
							c.mSex = (ChrDefine.eSex)(int)Enum.Parse(typeof(ChrDefine.eSex), monster.sex_id);
							c.mLevel = _playerSetting[_playername].level;
							c.mChrWords00 = monster.chara_words00;
							c.mChrWords01 = monster.chara_words01;
							c.mChrWords02 = monster.chara_words02;
							c.mChrVoice00 = monster.chara_voice00;
							c.mSkillLevel = 1;

							MemberSkillSetup(c, monster.chara_sp_s_id );
							LeaderSkillSetup(c, monster.chara_leader_s_id );
							ActiveSkillSetup(c, monster.chara_ac_skill_id );
						}
					}
				}
			} else {
				c.mChrName = _playerSetting[_playername].chrName;
				c.mAttack = _playerSetting[_playername].attack;
				c.mKillPower = _playerSetting[_playername].killPower;
				c.ChrType = _playerSetting[_playername].chrType;
				c.ChrAsset = _playerSetting[_playername].assetbundle;

				Dictionary<string, MstMonster> monsterData = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
				
				Debug.Log(monsterData.Count);
				
				/* chr_kind */
				
				int _monster_key = int.Parse(c.ChrType.Replace("chara_", string.Empty));
				
				if (_monster_key>0)
				{
					Debug.Log(_monster_key);
					
					MstMonster monster = monsterData[_monster_key.ToString()];
					
					if( monster != null )
					{
						c.Chrkind = int.Parse(monster.chr_kind);
						Debug.Log(c.Chrkind);
					}
					else
					{
						c.Chrkind = 0;
					}
				}
				else
				{
					c.Chrkind = 0;
				}
				
				c.mRare = _playerSetting[_playername].chara_rare;
				c.mElement = (ChrDefine.eElement)_playerSetting[_playername].element;
				c.mAttackType = (ChrDefine.eAttackType)_playerSetting[_playername].attacktype;
				c.mSex = (ChrDefine.eSex)(int)Enum.Parse(typeof(ChrDefine.eSex), _playerSetting[_playername].sex);
				c.mLevel = _playerSetting[_playername].level;
				c.mChrWords00 = _playerSetting[_playername].charaWord00;
				c.mChrWords01 = _playerSetting[_playername].charaWord01;
				c.mChrWords02 = _playerSetting[_playername].charaWord02;
				c.mChrVoice00 = _playerSetting[_playername].charaVoice00;
				c.mSkillLevel = _playerSetting[_playername].skillLevel;
				// A stored skill level of 0 or less is raised to 1, the level at which
				// MemberSkillSetup keeps the base skill row.
				if (c.mSkillLevel <= 0)
					c.mSkillLevel = 1;

				/* スキルをセットアップ */
				MemberSkillSetup(c, _playerSetting[_playername].spSkillID );
				LeaderSkillSetup(c, _playerSetting[_playername].leaderSkillID );
				ActiveSkillSetup(c, _playerSetting[_playername].acSkillID );
			}
		}
		
		SystemBase<BattleSystem>.Instance.AddPlList1(c);
		LoaderSymbolController.addEnemyPar2();
	}

	/// <summary>
	/// Memberスキルのセットアップ
	/// </summary>
	private void MemberSkillSetup( AppCharacter _chr, string _spskill_id ) {
		Debug.Log( "<color=#00aaaa>" + _spskill_id + "</color>" );
		// Looks up the base member skill row. When none exists, the character's member skill
		// fields are left as they were.
		MemberSkillSetting skillData = LoadJsons_MemberSkillSetting.Get( _spskill_id );
		if( skillData != null ) {
			//_spskill_id のチェックはマスターデータで対応しています

			//プレイヤースキルレベルアップ対応
			//レベルが2以上のときはレベルアップ用のidから値を持ってくる
			if( skillData.sp_skill_name != "so_skill_none" && skillData.sp_skill_categoly != "NONE" && _chr.mSkillLevel > 1 ) {
				// Skills with a real category and a skill level above 1 switch to a per-level row.
				// For example, id "sp" at level 3 becomes "sp_03", and at level 12 it becomes
				// "sp_12". If that row is missing, the base row is loaded again.
				string id = string.Format( _spskill_id + "_{0:D2}", _chr.mSkillLevel );
				Debug.Log( "<color=#00aaaa>create..." + id + "</color>" );
				skillData = LoadJsons_MemberSkillSetting.Get( id );
				if( skillData == null ) {
					//レベル上限なのでレベルアップスキルは無いので通常の値を取得する
					skillData = LoadJsons_MemberSkillSetting.Get( _spskill_id );
				}
			}

			_chr.mSPSkillName = skillData.sp_skill_name;
			_chr.mSPSkillText = skillData.sp_skill_explain_text;
			// Enum.Parse matches the category text against eSPSkill member names and throws on an
			// unknown name. The boxed result is cast through int.
			_chr.mSPSkill = (ChrDefine.eSPSkill)(int)Enum.Parse(typeof(ChrDefine.eSPSkill), skillData.sp_skill_categoly);
			// Values parse with the invariant culture, so "1.5" reads as one and a half whatever
			// the device locale. The turn count uses int.Parse.
			_chr.mSPSkillValue01 = float.Parse( skillData.sp_skill_value_1, CultureInfo.InvariantCulture );
			_chr.mSPSkillValue02 = float.Parse( skillData.sp_skill_value_2, CultureInfo.InvariantCulture );
			_chr.mSPSkillValue03 = float.Parse( skillData.sp_skill_value_3, CultureInfo.InvariantCulture );
			_chr.mSPSkillValue04 = float.Parse( skillData.sp_skill_value_4, CultureInfo.InvariantCulture );
			_chr.SPSkillKeepTurn = int.Parse( skillData.sp_skill_turn );
		}
	}

	/// <summary>
	/// Leaderスキルのセットアップ
	/// </summary>
	private void LeaderSkillSetup( AppCharacter _chr, string _leaderskill_id ) {
		// Follows the member skill pattern without the level-up lookup or a turn count. A missing
		// row leaves the passive fields unchanged.
		LeaderSkillSetting skillData = LoadJsons_LeaderSkillSetting.Get( _leaderskill_id );
		if( skillData != null ) {
			_chr.mPassiveSkillName = skillData.leader_skill_name;
			_chr.mPassiveSkillText = skillData.leader_skill_explain;
			_chr.mPassiveSkill = (ChrDefine.ePassiveSkill)(int)Enum.Parse(typeof(ChrDefine.ePassiveSkill), skillData.leader_skill_categoly);
			_chr.mPassiveSkillValue01 = float.Parse( skillData.leader_skill_value_1, CultureInfo.InvariantCulture );
			_chr.mPassiveSkillValue02 = float.Parse( skillData.leader_skill_value_2, CultureInfo.InvariantCulture );
			_chr.mPassiveSkillValue03 = float.Parse( skillData.leader_skill_value_3, CultureInfo.InvariantCulture );
			_chr.mPassiveSkillValue04 = float.Parse( skillData.leader_skill_value_4, CultureInfo.InvariantCulture );
		}
	}

	/// <summary>
	/// Activeスキルのセットアップ
	/// </summary>
	private void ActiveSkillSetup( AppCharacter _chr, string _acskill_id ) {
		// Active skills are parsed against the same eSPSkill enum as member skills. The first
		// value is parsed as an integer and the other three as invariant-culture floats.
		ActiveSkillSetting skillData = LoadJsons_ActiveSkillSetting.Get( _acskill_id );
		if( skillData != null ) {
			_chr.mACSkillName = skillData.ac_skill_name;
			_chr.mACSkillText = skillData.ac_skill_explain_text;
			_chr.mACSkill = (ChrDefine.eSPSkill)(int)Enum.Parse(typeof(ChrDefine.eSPSkill), skillData.ac_skill_categoly);
			_chr.mACSkillValue01 = int.Parse( skillData.ac_skill_value_1 );
			_chr.mACSkillValue02 = float.Parse( skillData.ac_skill_value_2, CultureInfo.InvariantCulture );
			_chr.mACSkillValue03 = float.Parse( skillData.ac_skill_value_3, CultureInfo.InvariantCulture );
			_chr.mACSkillValue04 = float.Parse( skillData.ac_skill_value_4, CultureInfo.InvariantCulture );
			_chr.mACSkillKeepTurn = int.Parse( skillData.ac_skill_turn );
		}
	}
}
