/*
 * Loads skill camera settings and defines their row type; the extension hook copies the double
 * wait_time into the float time field through ParseFloat before passing the row to the base hook.
 */
using System;

using UnityEngine;

public class LoadJsons_SkillCameraSetting : ILoadJsonUserDefault<SkillCameraSetting>
{
	public override string	getApiName() { return base.getApiName(); }

	protected override void setParamExtension( ref ISetting val )
	{
		SkillCameraSetting setting = val as SkillCameraSetting;

		// Rows without a camera name skip the conversion and keep time at 0.
		if( setting.camera != null)
		{
			setting.time = ILoadJsonsUserConverter.ParseFloat( setting.wait_time );
		}
		
		val = setting;

		base.setParamExtension( ref val );
	}
}

[Serializable]
public class SkillCameraSetting : ISetting
{
	public SkillCameraSetting(){}
	public	string camera			{ get ; set ; }	//カメラ指定
	public	string background		{ get ; set ; }	//背景ダメージ
	public	string fx_name			{ get ; set ; }	//パーティクルID
	public	string fx_type			{ get ; set ; }	//パーティクル指定
	public	float time				{ get ; set ; }	//パーティクルタイム
	public	double wait_time		{ get ; set ; }	//パーティクルタイム
}
