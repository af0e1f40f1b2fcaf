/*
 * Loads motion settings and defines their row type; each row names the motions for idle, walking,
 * running, damage, death and skills, plus three-hit attack sets of four kinds. Get does not return
 * null for a missing key; an unknown key falls back to the shared common entry.
 */
using System;

using UnityEngine;

public class LoadJsons_MotionSetting : ILoadJsonUserDefault<MotionSetting>
{
	public override string	getApiName() { return base.getApiName(); }

	override public MotionSetting Get( string index )
	{
		// Example: Get on a key absent from data returns data[Define._setting_common], so that
		// common entry must exist.
		if( data.ContainsKey( index ) == false)
		{
			index = Define._setting_common;
		}

		return data[ index ];
	}
}


[Serializable]
public class MotionSetting : ISetting
{
	public MotionSetting(){}
	public	string idle			{ get ; set ; }	//1	待機
	public	string walk			{ get ; set ; }	//2	歩き
	public	string run			{ get ; set ; }	//3	走り
	public	string damage		{ get ; set ; }	//4	ダメージ
	public	string death		{ get ; set ; }	//5	死亡
	public	string preskill		{ get ; set ; }	//6	スキル準備
	public	string skill1		{ get ; set ; }	//7	スキル発動
	public	string skill2		{ get ; set ; }	//7	スキル発動
	public	string skill3		{ get ; set ; }	//7	スキル発動
    public	string attack_p1	{ get ; set ; }	//8	突攻撃1発目（弓専用）
	public	string attack_p2	{ get ; set ; }	//9	突攻撃2発目（弓専用）
	public	string attack_p3	{ get ; set ; }	//10	突攻撃3発目（弓専用）
	public string attack_k1		{ get ; set ; }	//8	通常攻撃1発目（弓専用）
	public string attack_k2		{ get ; set ; }	//9	通常攻撃2発目（弓専用）
	public string attack_k3		{ get ; set ; }	//10	通常攻撃3発目（弓専用）
	public string attack_s1		{ get ; set ; }	//8	斬攻撃1発目（弓専用）
	public string attack_s2		{ get ; set ; }	//9	斬攻撃2発目（弓専用）
	public string attack_s3		{ get ; set ; }	//10	斬攻撃3発目（弓専用）
	public string attack_g1		{ get ; set ; }	//8	銃攻撃1発目（弓専用）
	public string attack_g2		{ get ; set ; }	//9	銃攻撃2発目（弓専用）
	public string attack_g3		{ get ; set ; }	//10	銃攻撃3発目（弓専用）

	public MotionSetting Clone()
	{
		// Every field declared here is a string, so the shallow copy can be changed independently.
		return (MotionSetting)MemberwiseClone();
	}
}
