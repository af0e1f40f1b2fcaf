/*
 * Static helpers that derive character and user numbers (level caps, stats, levels and leftover
 * experience, sell, upgrade and evolution costs) from master tables read through ISettingGetter,
 * and that build asset names and set up card visuals. Many lookups build a property name at
 * runtime from a prefix and the rarity, such as "total_exp" plus rare, and read it through
 * MyRefretion.GetProperty and reflection. The runtime type of the value is checked before the
 * cast. Levels are found by walking the level-keyed rows "2", "3" and on, in ascending order. The
 * class keeps no instance state; only the readonly static values are shared.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class UtilityGame {
	/// <summary>
	/// Maps a grow_type code to the prefix of the MstGrowCoef property that CalcPoint reads;
	/// grow_type 2 with rare 3 gives "normal_3". A code not listed here throws KeyNotFoundException
	/// inside CalcPoint.
	/// </summary>
	public static readonly Dictionary<int, string> GrowType = new Dictionary<int, string> {
		{ 1, "fast" }, { 2, "normal" }, { 3, "slow" }
	};
	public static readonly int BreakUpNum = 10;

	///<summary>属性一致の倍率</summary>
	public static readonly float SameElemBonus = 1.2f;

	///<summary>チャーア毎に表示数を変更するための閾値</summary>
	public static readonly int ChrThreshold = 10;

	///<summary>チャーアアイコン毎に表示数を変更するための閾値</summary>
	public static readonly int ChrIconThreshold = 50;

	///<summary>チャーア以外（大砲など）アセットの値</summary>
	public static readonly int OtherNum = 1000;

	///<summary>チャーア以外アセットの閾値</summary>
	public static readonly int OtherTreshold = 100;

	/// <summary>
	/// 指定キャラのレベルの上限値を計算して返す。
	/// </summary>
	/// <returns>指定キャラの上限レベル。該当キャラが存在しない場合は 0 を返す。</returns>
	/// <param name="mst_id">マスタID</param>
	/// <param name="limitbreakCount">限界突破回数</param>
	public static int CalcMaxLv(string mst_id, int limitbreakCount) {
		// GetAll returns the whole MstMonster table keyed by master ID, so an unknown ID is caught
		// here and returns 0 instead of throwing on the indexer.
		var all = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
		if( !all.ContainsKey( mst_id ) ) {
			return 0;
		}
		MstMonster data = all[mst_id];
		if( data == null ) {
			Debug.LogError( "CalcMaxLv: MstMonster is null" );
			return 0;
		}
		// Card types outside 1 to 6 use the fixed chara_max_lv. Types 1 to 6 take their cap from
		// ChrDefine.limitTable, indexed by the limit-break count.
		if( !IsCardTypeNormal( data.card_type ) ) {
			return data.chara_max_lv;
		} else {
			int rare = data.chara_rare;
			// The rarity is clamped to the last index of the table, so limitTable[rare] below
			// stays in range.
			if( rare > ChrDefine.limitTable.Length - 1 ) {
				rare = ChrDefine.limitTable.Length - 1;	//アクセス可能な範囲にする
			}
			// A count at or above the rarity stops at limitTable[rare]. For rare 3, a count of 1
			// reads limitTable[1] and a count of 5 reads limitTable[3].
			return limitbreakCount >= rare ? ChrDefine.limitTable[rare] : ChrDefine.limitTable[limitbreakCount];
		}
	}

	/// <summary>
	/// 指定キャラのHPを計算して返す。
	/// </summary>
	/// <returns>指定レベルでのHP。</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcHp( int now_lv, int min_hp, int max_hp1, int max_hp2, int rare, int grow_type, int limit_break_count ) {
		// HP, attack and AP all use the same curve in CalcPoint; only the three anchor values
		// passed in differ.
		return CalcPoint( now_lv, min_hp, max_hp1, max_hp2, rare, grow_type, limit_break_count );
	}

	/// <summary>
	/// 指定キャラの攻撃力を計算して返す。
	/// </summary>
	/// <returns>指定レベルでの攻撃力。</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcAtk( int now_lv, int min_atk, int max_atk1, int max_atk2, int rare, int grow_type, int limit_break_count ) {
		return CalcPoint( now_lv, min_atk, max_atk1, max_atk2, rare, grow_type, limit_break_count );
	}


	/// <summary>
	/// 指定キャラのAPを計算して返す。
	/// </summary>
	/// <returns>指定レベルでのAP。</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcAp( int now_lv, int min_ap, int max_ap1, int max_ap2, int rare, int grow_type, int limit_break_count ) {
		return CalcPoint( now_lv, min_ap, max_ap1, max_ap2, rare, grow_type, limit_break_count );
	}

	/// <summary>
	/// 指定項目の成長値rを計算して返す。
	/// </summary>
	/// <returns>指定項目の成長値r。該当キャラが存在しない場合は 0 を返す。</returns>
	/// <param name="now_lv">現在のレベル</param>
	/// <param name="min_point">最小値</param>
	/// <param name="max_point1">最大値lv60</param>
	/// <param name="max_point2">最大値lv1000</param>
	/// <param name="rare">レア度</param>
	/// <param name="limit_break_count">限界突破回数</param>
	private static int CalcPoint( int now_lv, int min_point, int max_point1, int max_point2, int rare, int grow_type, int limit_break_count ) {
		// Level 1 and below return the minimum without any table lookup.
		if( now_lv <= 1 ) {
			return min_point;
		}
		// The row of growth coefficients is keyed by the level as a string.
		MstGrowCoef dataGrowCoef = ISettingGetter<LitJson.JsonData, MstGrowCoef>.table( now_lv.ToString() );
		if( dataGrowCoef == null ) {
			Debug.LogError( "CalcHp: MstGrowCoef is null" );
			return 0;
		}
		// The property name joins the grow label and the rarity. grow_type 1 with rare 4 reads the
		// property "fast_4".
		string key = string.Format( "{0}_{1}", GrowType[grow_type], rare );
		PropertyInfo prop = MyRefretion.GetProperty<MstGrowCoef>( dataGrowCoef, key );
		if( prop == null ) {
			return 0;
		}
		object val = prop.GetValue( dataGrowCoef, null );
		// Only an int-typed property value is accepted; any other type logs an error and returns
		// 0.
		if( val.GetType() != typeof( int ) ) {
			Debug.LogError( "CalcHp: {0} is not int", key );
			return 0;
		}
		int r = (int)val;

		// After at least one limit break, and once past the first cap limitTable[0], the value
		// runs from max_point1 toward max_point2. Otherwise it runs from min_point toward
		// max_point1. In both cases r is a fraction out of 10000.
		if( limit_break_count > 0 && now_lv > ChrDefine.limitTable[0] ) {
			return max_point1 + (int)( ( (float)max_point2 - max_point1 ) * r / 10000f );
		}
		// Example: min 100, max1 1100, r 2500 gives 100 + (int)(1000 * 2500 / 10000f) = 350.
		return min_point + (int)( ( (float)max_point1 - min_point ) * r / 10000f );
	}

	/// <summary>
	/// 指定キャラの売値を計算して返す。
	/// </summary>
	/// <returns>指定キャラがもらえる売値。該当キャラが存在しない場合は 0 を返す。</returns>
	/// <param name="mst_id">マスタID</param>
	public static int CalcSellPrice( int now_lv, string mst_id ) {
		// Looks up sell_base for the master ID and passes it to the int overload; an unknown ID
		// logs an error and returns 0.
		MstMonster mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table( mst_id );
		if( mstMonster == null ) {
			Debug.LogError( "CalcSellPrice: MstMonster is null" );
			return 0;
		}
		return CalcSellPrice( now_lv, mstMonster.sell_base );
	}

	/// <summary>
	/// 指定キャラの売値を計算して返す。
	/// </summary>
	/// <returns>指定キャラがもらえる売値。</returns>
	/// <param name="sell_base">売値の基本値</param>
	public static int CalcSellPrice( int now_lv, int sell_base ) {
		// The price is (1 + 0.1 * lv) * sell_base. The 0.0001 offset stops float error from
		// truncating an exact result down by one. For lv 3 and base 100 the product can come out
		// as 129.99999, and the offset turns that into 130.
		int sell_price = (int)( ( 1f + (float)now_lv * 0.1f ) * (float)sell_base + 0.0001f );
		return sell_price;
	}

	/// <summary>
	/// 指定経験値から現在のレベルを計算して返す。
	/// </summary>
	/// <returns>指定経験値での現在のレベル。</returns>
	/// <param name="rare">チャーのレアリティー</param>
	/// <param name="totalExp">使用済み経験値</param>
	public static int CalcLvFromTotalExp( int rare, int totalExp ) {
		// Returns the highest level whose cumulative threshold for this rarity is at or below
		// totalExp. With a level 2 threshold of 100, a level 3 threshold of 250 and totalExp 180,
		// the loop passes i = 2 and returns 2 at i = 3.
		Dictionary<string, MstBuildUp> all = ISettingGetter<LitJson.JsonData, MstBuildUp>.GetAll();
		// The bound runs one past the row count. A table keyed "1" to "N" therefore ends on the
		// missing key N+1 and returns N, so the loop does not fall through to the error.
		for( int i = 2 ; i <= all.Count + 1 ; i++ ) {
			if( !all.ContainsKey( i.ToString() ) ) {
				return i - 1;
			}
			MstBuildUp data = all[i.ToString()];
			string key = string.Format( "total_exp{0}", rare );
			PropertyInfo prop = MyRefretion.GetProperty<MstBuildUp>( data, key );
			object val = prop.GetValue( data, null );
			if( val.GetType() != typeof( int ) ) {
				Debug.LogError( "CalcLvFromTotalExp: {0} is not int", key );
				return 0;
			}
			int exp = (int)val;
			// A zero threshold ends the table for this rarity, so the level stops at the row
			// before it.
			if( exp == 0 ) {
				return i - 1;
			} else if( exp > totalExp ) {
				return i - 1;
			}
		}
		// Reached only when every key from "2" to Count+1 exists with a nonzero threshold at or
		// below totalExp.
		Debug.LogError("CalcLvFromTotalExp: calc error  rare:{0}, toralExp:{1}", rare, totalExp);
		return 0;
	}

	/// <summary>
	/// 指定経験値から現在のレベルに対しての残り経験値を計算して返す。
	/// </summary>
	/// <returns>指定経験値から現在のレベルに対しての残り経験値。</returns>
	/// <param name="rare">チャーのレアリティー</param>
	/// <param name="totalExp">使用済み経験値</param>
	public static int CalcExpFromTotalExp( int rare, int totalExp ) {
		// Walks the rows the same way as CalcLvFromTotalExp, but returns the experience above the
		// last threshold passed. With thresholds 100 and 250 and totalExp 180, exp becomes 80 at i
		// = 2 and is returned at i = 3. Below the level 2 threshold, totalExp itself is returned.
		int exp = totalExp;
		Dictionary<string, MstBuildUp> all = ISettingGetter<LitJson.JsonData, MstBuildUp>.GetAll();
		for( int i = 2 ; i <= all.Count + 1 ; i++ ) {
			if( !all.ContainsKey( i.ToString() ) ) {
				return exp;
			}
			MstBuildUp data = all[i.ToString()];
			string key = string.Format( "total_exp{0}", rare );
			PropertyInfo prop = MyRefretion.GetProperty<MstBuildUp>( data, key );
			object val = prop.GetValue( data, null );
			if( val.GetType() != typeof( int ) ) {
				Debug.LogError( "CalcExpFromTotalExp: {0} is not int", key );
				return 0;
			}
			int dataExp = (int)val;
			if( dataExp == 0 ) {
				return exp;
			} else if( dataExp > totalExp ) {
				return exp;
			}
			// Recomputed from totalExp on each pass, so the result always subtracts only the
			// latest threshold passed.
			exp = totalExp - dataExp;
		}
		Debug.LogError( "CalcExpFromTotalExp: calc error  rare:{0}, toralExp:{1}", rare, totalExp );
		return 0;
	}

	/// <summary>
	/// 指定Lvの開始経験値を取得する
	/// </summary>
	/// <returns>指定Lvの開始経験値。</returns>
	/// <param name="rare">キャラのレアリティー</param>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcNowLvTotalExp( int rare, int now_lv ) {
		// Returns the cumulative threshold stored on the level's own row. A level missing from the
		// table, or a value that is not an int, logs an error and returns 0.
		Dictionary<string, MstBuildUp> all = ISettingGetter<LitJson.JsonData, MstBuildUp>.GetAll();
		if( !all.ContainsKey( now_lv.ToString() ) ) {
			Debug.LogError( "CalcNextExp: lv {0} is not define", now_lv );
			return 0;
		}
		MstBuildUp nowData = all[now_lv.ToString()];
		string keyNowLv = string.Format( "total_exp{0}", rare );
		PropertyInfo prop = MyRefretion.GetProperty<MstBuildUp>( nowData, keyNowLv );
		object val = prop.GetValue( nowData, null );
		if( val.GetType() != typeof( int ) ) {
			Debug.LogError( "CalcNextExp: {0} is not int", keyNowLv );
			return 0;
		}
		int nowExp = (int)val;
		return nowExp;
	}

	/// <summary>
	/// 指定レベルの現在の経験値から、次のレベルに必要な経験値を計算して返す。
	/// </summary>
	/// <returns>経験値。</returns>
	/// <param name="rare">キャラのレアリティー</param>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcNextLvExp( int rare, int now_lv ) {
		// Needs rows for both now_lv and now_lv + 1. At the last level in the table it logs an
		// error and returns 0.
		Dictionary<string, MstBuildUp> all = ISettingGetter<LitJson.JsonData, MstBuildUp>.GetAll();
		if( !all.ContainsKey( now_lv.ToString() ) ) {
			Debug.LogError( "CalcNextExp: lv {0} is not define", now_lv );
			return 0;
		}
		MstBuildUp nowData = all[now_lv.ToString()];
		if( !all.ContainsKey( ( now_lv + 1 ).ToString() ) ) {
			Debug.LogError( "CalcNextExp: lv {0} is not define", now_lv + 1 );
			return 0;
		}
		MstBuildUp nextData = all[( now_lv + 1 ).ToString()];
		string keyNowLv = string.Format( "total_exp{0}", rare );
		PropertyInfo prop = MyRefretion.GetProperty<MstBuildUp>( nowData, keyNowLv );
		object val = prop.GetValue( nowData, null );
		if( val.GetType() != typeof( int ) ) {
			Debug.LogError( "CalcNextExp: {0} is not int", keyNowLv );
			return 0;
		}
		int nowExp = (int)val;
		// The same PropertyInfo is reused on the next row, because both rows are MstBuildUp.
		object val2 = prop.GetValue( nextData, null );
		if( val2.GetType() != typeof( int ) ) {
			Debug.LogError( "CalcNextExp: {0} is not int", keyNowLv );
			return 0;
		}
		int nextExp = (int)val2;
		// Clamped at 0. A zero threshold on the next row, such as 250 now and 0 next, gives 0
		// instead of a negative value.
		return Math.Max( nextExp - nowExp, 0 );
	}

	/// <summary>
	/// 強化素材から得た経験値を計算して返す。
	/// 得られる経験値 = 経験値テーブル値 + 素材キャラ固有の経験値
	/// </summary>
	/// <returns>指定素材キャラから得られる経験値</returns>
	/// <param name="rare">素材キャラのレアリティー</param>
	/// <param name="lv">素材キャラのレベル</param>
	/// <param name="exp_base">素材キャラの経験値</param>
	/// <param name="base_element">強化元の属性</param>
	/// <param name="powerup_element">強化先の属性</param>
	public static int CalcPowerUpExp( int rare, int lv, int exp_base, int base_element, int powerup_element ) {
		float elemBonus = 1f;
		// The experience table is keyed by the material's level as a string. The property read is
		// "exp_table" plus the rarity.
		MstExpTable expTable = ISettingGetter<LitJson.JsonData, MstExpTable>.table( lv.ToString() );
		string key = string.Format( "exp_table{0}", rare );
		PropertyInfo prop = MyRefretion.GetProperty<MstExpTable>( expTable, key );
		object val = prop.GetValue( expTable, null );
		if( val.GetType() != typeof( int ) ) {
			Debug.LogError( "CalcPowerUpExp: {0} is not int", key );
			return 0;
		}
		// Element -1 never gets the bonus, even when both elements are -1.
		if( base_element != -1 && base_element == powerup_element ) {
			elemBonus = SameElemBonus;
		}
		// Example: a table value of 200, exp_base 50 and a matching element give (int)(250 * 1.2f)
		// = 300.
		return (int)( ( (int)val + exp_base ) * elemBonus );
	}

	/// <summary>
	/// 強化に必要なゴールド計算して返す。
	/// </summary>
	/// <returns>強化に必要なゴールド</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcPowerUpPrice( int now_lv ) {
		// Linear in level: level 15 costs 1500.
		return now_lv * 100;
	}


	/// <summary>
	/// 指定されたキャラが限界突破用の素材としてが利用可能であるかをチェックする。
	/// </summary>
	/// <returns>素材として利用可能かどうか。<c>true</c> 利用可能 <c>false</c> 利用不可能</returns>
	/// <param name="mst_id_src">マスタID基本</param>
	/// <param name="mst_id_dist">マスタID素材</param>
	public static bool CheckLimitBreakMaterial( string mst_id_src, string mst_id_dist ) {
		// A null or empty ID on either side returns false before any table lookup.
		if( string.IsNullOrEmpty( mst_id_src ) || string.IsNullOrEmpty( mst_id_dist ) ) {
			return false;
		}
		Dictionary<string, MstLimitBreakMaterial> all = ISettingGetter<LitJson.JsonData, MstLimitBreakMaterial>.GetAll();
		if( !all.ContainsKey( mst_id_src.ToString() ) ) {
			return false;
		}
		MstLimitBreakMaterial data = all[mst_id_src.ToString()];

		// True when the material ID equals any one of the three material slots on the base card's
		// row; string == compares by value.
		if( data.material_inventory_id_1 == mst_id_dist
			|| data.material_inventory_id_2 == mst_id_dist
			|| data.material_inventory_id_3 == mst_id_dist ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定rareに対する限界突破回数を返す。
	/// </summary>
	/// <returns>限界突破回数</returns>
	/// <param name="rare">キャラのレアリティー</param>
	public static int GetLimitBreakMax( int rare ) {
		// Keyed by rarity as a string; a rarity missing from the table gives 0 breaks.
		Dictionary<string, MstLevelLimit> all = ISettingGetter<LitJson.JsonData, MstLevelLimit>.GetAll();
		if( !all.ContainsKey( rare.ToString() ) ) {
			return 0;
		}
		return all[rare.ToString()].limit_break;
	}

	/// <summary>
	/// 指定キャラから合成できるキャラに必要な素材と必要数を取得する
	/// </summary>
	/// <returns>合成できるキャラに必要な素材（最大5つ）と必要数</returns>
	/// <param name="mst_id">マスタID</param>
	public static string[] CalcEvolMaterial( string mst_id ) {
		// Membership is checked through GetAll before the row is fetched with table(), so an
		// unknown ID returns an empty array.
		Dictionary<string, MstEvolution> all = ISettingGetter<LitJson.JsonData, MstEvolution>.GetAll();
		if( !all.ContainsKey( mst_id ) ) {
			return new string[0];
		}
		MstEvolution evol = ISettingGetter<LitJson.JsonData, MstEvolution>.table( mst_id );

		List<string> retList = new List<string>();
		// Reads material1 to material5 in order and skips empty slots. The result keeps slot order
		// and holds zero to five IDs.
		for( int i = 1 ; i <= 5 ; i++ ) {
			string key = string.Format( "material{0}", i );
			PropertyInfo prop = MyRefretion.GetProperty<MstEvolution>( evol, key );
			object val = prop.GetValue( evol, null );
			// A slot that is not a string discards any IDs already collected and returns an empty
			// array.
			if( val.GetType() != typeof( string ) ) {
				Debug.LogError( "CalcEvolMaterial: {0} is not int", key );
				return new string[0];
			}
			string mat_id = val.ToString();
			if( string.IsNullOrEmpty( mat_id ) ) {
				continue;
			}
			retList.Add( mat_id );
		}
		return retList.ToArray();
	}

	/// <summary>
	/// 指定キャラから合成できるキャラのマスタIDを取得する
	/// </summary>
	/// <returns>合成できるキャラのマスタID</returns>
	/// <param name="mst_id">マスタID</param>
	public static string CalcEvolId( string mst_id ) {
		// An unknown ID returns string.Empty and not null.
		Dictionary<string, MstEvolution> all = ISettingGetter<LitJson.JsonData, MstEvolution>.GetAll();
		if( !all.ContainsKey( mst_id ) ) {
			return string.Empty;
		}
		MstEvolution evol = ISettingGetter<LitJson.JsonData, MstEvolution>.table( mst_id );
		return evol.evolved_id;
	}

	/// <summary>
	/// 指定キャラの合成に必要な強化費用を取得する
	/// </summary>
	/// <returns>合成に必要な強化費用</returns>
	/// <param name="mst_id">マスタID</param>
	public static int CalcEvolPrice( string mst_id ) {
		// An unknown ID returns a cost of 0.
		Dictionary<string, MstEvolution> all = ISettingGetter<LitJson.JsonData, MstEvolution>.GetAll();
		if( !all.ContainsKey( mst_id ) ) {
			return 0;
		}
		MstEvolution evol = ISettingGetter<LitJson.JsonData, MstEvolution>.table( mst_id );
		return evol.synthetic_cost;
	}

	/// <summary>
	/// 指定経験値から現在のレベルを計算して返す。
	/// </summary>
	/// <returns>指定経験値での現在のレベル。</returns>
	/// <param name="totalExp">使用済み経験値</param>
	public static int CalcUserLvFromTotalExp( int totalExp ) {
		// Same walk and stop rules as CalcLvFromTotalExp, but over MstUserLevel.user_exp, read
		// directly without reflection.
		Dictionary<string, MstUserLevel> all = ISettingGetter<LitJson.JsonData, MstUserLevel>.GetAll();
		for( int i = 2 ; i <= all.Count + 1 ; i++ ) {
			if( !all.ContainsKey( i.ToString() ) ) {
				return i - 1;
			}
			MstUserLevel data = all[i.ToString()];
			int exp = data.user_exp;
			if( exp == 0 ) {
				return i - 1;
			} else if( exp > totalExp ) {
				return i - 1;
			}
		}
		Debug.LogError("CalcUserLvFromTotalExp: calc error  toralExp:{0}", totalExp );
		return 0;
	}

	/// <summary>
	/// 指定レベルの現在の経験値から、次のレベルに必要な経験値を計算して返す。
	/// </summary>
	/// <returns>経験値。</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcUserNextExp( int now_lv ) {
		// Both the current row and the next row must exist; the difference is clamped at 0 in the
		// same way as in CalcNextLvExp.
		Dictionary<string, MstUserLevel> all = ISettingGetter<LitJson.JsonData, MstUserLevel>.GetAll();
		if( !all.ContainsKey( now_lv.ToString() ) ) {
			Debug.LogError( "CalcUserNextExp: lv {0} is not define", now_lv );
			return 0;
		}
		MstUserLevel nowData = all[now_lv.ToString()];
		if( !all.ContainsKey( ( now_lv + 1 ).ToString() ) ) {
			Debug.LogError( "CalcUserNextExp: lv {0} is not define", now_lv + 1 );
			return 0;
		}
		MstUserLevel nextData = all[( now_lv + 1 ).ToString()];
		int nowExp = nowData.user_exp;
		int nextExp = nextData.user_exp;
		return Math.Max( nextExp - nowExp, 0 );
	}

	/// <summary>
	/// 指定Lvの開始経験値を取得する
	/// </summary>
	/// <returns>指定Lvの開始経験値。</returns>
	/// <param name="now_lv">現在のレベル</param>
	public static int CalcUserTotalExp( int now_lv ) {
		// Returns the cumulative user_exp threshold stored on the level's own row, or 0 with an
		// error log when the level is missing.
		Dictionary<string, MstUserLevel> all = ISettingGetter<LitJson.JsonData, MstUserLevel>.GetAll();
		if( !all.ContainsKey( now_lv.ToString() ) ) {
			Debug.LogError( "CalcUserTotalExp: lv {0} is not define", now_lv );
			return 0;
		}
		MstUserLevel nowData = all[now_lv.ToString()];
		return nowData.user_exp;
	}


	/// <summary>
	/// 指定種別カードがチャーカードであるかを判定する
	/// </summary>
	/// <returns>指定種別カードがチャーカードであるかどうか。</returns>
	/// <param name="type">種別</param>
	public static bool IsCardTypeNormal( ChrDefine.eCardType type ) {
		return IsCardTypeNormal( (int)type );
	}

	/// <summary>
	/// 指定種別カードがチャーカードであるかを判定する
	/// </summary>
	/// <returns>指定種別カードがチャーカードであるかどうか。</returns>
	/// <param name="type">種別</param>
	public static bool IsCardTypeNormal( int type ) {
		// Types 1 to 6 inclusive count as character cards; 0, negatives and 7 and up do not.
		if( 1 <= type && type <= 6 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定種別カードの合成が可能であるかを判定する
	/// </summary>
	/// <returns>指定種別カードの合成が可能かどうか。</returns>
	/// <param name="type">種別</param>
	public static bool IsCardTypeEvolutionPossible( ChrDefine.eCardType type ) {
		return IsCardTypeEvolutionPossible( (int)type );
	}

	/// <summary>
	/// 指定種別カードの合成が可能であるかを判定する
	/// </summary>
	/// <returns>指定種別カードの合成が可能かどうか。</returns>
	/// <param name="type">種別</param>
	public static bool IsCardTypeEvolutionPossible( int type ) {
		// Accepts the same range, 1 to 6, as IsCardTypeNormal.
		if( 1 <= type && type <= 6 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定IDのカットインアセット名を返す
	/// </summary>
	/// <returns>カットインアセット名</returns>
	/// <param name="id">チャー</param>
	public static string GetCutinAsset( int id ) {
		// Id 23 maps to asset 20 and gives "Cutin_20".
		return string.Format( "Cutin_{0}", GetChrAssetFromNo( id ) );
	}

	/// <summary>
	/// 指定IDのカットインアセット名を返す
	/// </summary>
	/// <returns>カットインアセット名</returns>
	/// <param name="ChrType">チャー</param>
	public static string GetCutinAssetFromChrType( string ChrType ) {
		return string.Format( "Cutin_{0}", GetChrAssetFromChrType( ChrType ) );
	}

	/// <summary>
	/// 指定IDのカードアセット名を返す
	/// </summary>
	/// <returns>カードアセット名</returns>
	/// <param name="id">チャー</param>
	public static string GetCardAsset( int id ) {
		Debug.Log( "********************************** GetCardAsset id {0}", id );
		int no = GetChrAssetFromNo( id );
		// {0:d4} pads to four digits: id 123 maps to 120 and gives "CardAtlas_0120".
		return string.Format( "CardAtlas_{0:d4}", no );
	}

	/// <summary>
	/// 指定IDのカードアセット名を返す
	/// </summary>
	/// <returns>カードアセット名</returns>
	/// <param name="id">チャー</param>
	public static string GetCardAssetFull( int id ) {
		Debug.Log( "********************************** GetCardAsset id {0} (Full)", id );
		int no = GetChrAssetFromNo( id );
		return string.Format( "CardAtlasFull_{0:d4}", no );
	}

	/// <summary>
	/// 指定種別のアセット番号を返す
	/// </summary>
	/// <returns>アセット番号</returns>
	/// <param name="ChrType">チャー</param>
	public static int GetChrAssetFromChrType( string ChrType ) {
		// Strips "chara_" and parses the rest, so "chara_37" gives asset 30. A remainder that is
		// not a number makes int.Parse throw.
		return GetChrAssetFromNo( int.Parse(ChrType.Replace( "chara_", string.Empty )) );
	}

	/// <summary>
	/// 指定IDのアセット番号を返す
	/// </summary>
	/// <returns>アセット番号</returns>
	/// <param name="id">チャー</param>
	public static int GetChrAssetFromNo( int id ) {
		// 10未満はチュートリアル用
		if( id < UtilityGame.ChrThreshold ) {
			return 1;
		}
		// Rounds down to a multiple of 10: 47 gives 40. This uses the literal 10, not
		// ChrThreshold.
		return id - ( id % 10 );
	}

	/// <summary>
	/// メニューアイコンアセット名を返す
	/// </summary>
	/// <returns>アイコンアセット名</returns>
	public static string GetIconAsset() {
		return string.Format( "MenuIcon" );
	}

	/// <summary>
	/// キャラアイコンアトラス名を返す
	/// </summary>
	/// <returns>アイコンアセット名</returns>
	/// <param name="mst_id">チャーのマスタID</param>
	public static string GetChrIconAtlas( int mst_id ) {
		if( mst_id < UtilityGame.OtherNum ) {
			// (id - 1) / 50 + 1 puts 50 in CharaIcon1, 51 in CharaIcon2 and 999 in CharaIcon20.
			return string.Format( "CharaIcon{0}", ( ( mst_id - 1 ) / UtilityGame.ChrIconThreshold ) + 1 );
		}
		return string.Format( "CharaIcon100" );
	}

	/// <summary>
	/// カードの背景アセットを指定する
	/// </summary>
	/// <param name="obj">カードオブジェクト</param>
	/// <param name="rare">レアリティ</param>
	/// <param name="element">属性</param>
	/// <param name="type">種別</param>
	public static void setCardBG(UnityEngine.GameObject obj, int rare, int element, int type, int limitbreak) {
		// Each child is looked up by name and skipped when it is missing, so prefabs that lack
		// some parts still get the rest set.
		UnityEngine.Transform tmp = obj.transform.Find( "wall" );
		if (tmp != null) {
			UISprite wall = tmp.GetComponent<UISprite>();
			// Rarity is clamped to 1 to 5 for sprite names; rare 7 gives "cardbg_heart_05".
			int normrare = UnityEngine.Mathf.Clamp(rare, 1, 5);
			// Elements other than these three leave the wall sprite unchanged.
			switch( (ChrDefine.eElement)element ) {
			case ChrDefine.eElement.SPIRIT:
				string spriteNameHeart = string.Format( "cardbg_heart_{0:d2}", normrare );
				// The atlas is assigned before spriteName, so the name is looked up in the newly
				// loaded atlas.
				wall.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", spriteNameHeart);
				wall.spriteName = spriteNameHeart;
				break;
			case ChrDefine.eElement.SKILL:
				string spriteNameTrick = string.Format("cardbg_trick_{0:d2}", normrare);
				wall.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", spriteNameTrick);
				wall.spriteName = spriteNameTrick;
				break;
			case ChrDefine.eElement.BODY:
				string spriteNameBody = string.Format("cardbg_body_{0:d2}", normrare);
				wall.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", spriteNameBody);
				wall.spriteName = spriteNameBody;
				break;
			}
		}

		tmp = obj.transform.Find("card_rare");
		if (tmp != null) {
			// Uses rare without clamping: star_01 to star_NN are shown for idx up to rare. Rare 3
			// shows three stars, and rare 0 hides all of them.
			for (int idx = 1;idx <= 5;++ idx) {
				UnityEngine.Transform rareObj = tmp.Find(string.Format("star_{0:d2}", idx));
				if (rareObj != null) {
					NGUITools.SetActive(rareObj.gameObject, idx <= rare);
				}
			}
		}

		tmp = obj.transform.FindChild("card/medal_sprite");
		if (tmp != null) {
			UISprite cardspr = tmp.GetComponent<UISprite>();

			// Clamped the same way, so rare 2 gives "chara_bg_0002".
			int rareX2 = UnityEngine.Mathf.Clamp(rare, 1, 5);
			string spriteName = string.Format("chara_bg_{0:d4}", rareX2);

			cardspr.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", spriteName);
			cardspr.spriteName = spriteName;
		}
		tmp = obj.transform.Find("card_type");
		if (tmp != null) {
			// The type badge is shown for any type of 6 or less, including 0 and negatives.
			NGUITools.SetActive(tmp.gameObject, type <= 6);
		}

		tmp = obj.transform.FindChild("card_type/icon_card_collar");
		if (tmp != null) {
			UISprite spriteColor = tmp.GetComponent<UISprite>();
			switch((ChrDefine.eElement)element) {
				case ChrDefine.eElement.SPIRIT:
					spriteColor.spriteName = string.Format(
						"collection_frame_heart");
					break;
				case ChrDefine.eElement.SKILL:
					spriteColor.spriteName = string.Format(
						"collection_frame_trick");
					break;
				case ChrDefine.eElement.BODY:
					spriteColor.spriteName = string.Format(
						"collection_frame_body");
					break;
			}
		}
		tmp = obj.transform.FindChild("card_type/icon_card_type");
		if (tmp != null) {
			UISprite spriteType = tmp.GetComponent<UISprite>();
			// Types not listed leave the icon sprite unchanged.
			switch((ChrDefine.eCardType)type) {
				case ChrDefine.eCardType.BOMB:
					spriteType.spriteName = string.Format(
						"collection_type_bomb");
					break;
				case ChrDefine.eCardType.CHEMICAL:
					spriteType.spriteName = string.Format(
						"collection_type_chemical");
					break;
				case ChrDefine.eCardType.GUN:
					spriteType.spriteName = string.Format(
						"collection_type_gun");
					break;
				case ChrDefine.eCardType.HEAL:
					spriteType.spriteName = string.Format(
						"collection_type_heal");
					break;
				case ChrDefine.eCardType.KNIFE:
					spriteType.spriteName = string.Format(
						"collection_type_knife");
					break;
				case ChrDefine.eCardType.TRAP:
					spriteType.spriteName = string.Format(
						"collection_type_trap");
					break;
			}
		}

		UnityEngine.Animator anim = obj.GetComponent<UnityEngine.Animator>();
		if( anim != null ) {
			// Restarts the default state, then sets exactly one of the five flags for a limit
			// break of 1 to 5. Any other value clears all five.
			anim.Play( "Base Layer.default");
			anim.SetBool( "rare@01", limitbreak == 1 );
			anim.SetBool( "rare@02", limitbreak == 2 );
			anim.SetBool( "rare@03", limitbreak == 3 );
			anim.SetBool( "rare@04", limitbreak == 4 );
			anim.SetBool( "rare@05", limitbreak == 5 );
		}
	}

	/// <summary>
	/// 指定マスタidが図鑑登録されているか
	/// </summary>
	/// <param name="mst_id">チャーのマスタID</param>
	public static bool IsUseLibrary( string mst_id ) {
		MstMonster mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table( mst_id );
		if( mstMonster == null ) {
			Debug.LogError( "IsUseLibrary: MstMonster is null" );
			return false;
		}
		if(string.IsNullOrEmpty(mstMonster.chara_book_id)) {
			return false;
		}

		// int.Parse throws on text that is not a number; "0" gives false and any other number
		// gives true.
		return int.Parse(mstMonster.chara_book_id) == 0 ? false : true;
	}

	/// <summary>
	/// パラメータにデフォルトフォントを設定する
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	public static void SetDefaultFont(UnityEngine.GameObject obj) {
		Debug.Break();
		// Unity's bool conversion is false for a null or destroyed object, so no component is
		// added in either case.
		if (obj) {
			obj.AddComponent<VALVORIAPostAction_SetFont>();
		}
	}
}
