/*
 * Loads model settings and defines their row type. The extension hook turns the raw radius,
 * height, center and death_seconds values into float and Vector3 fields, and Get returns null for
 * unknown keys.
 */
using System;
using UnityEngine;

public class LoadJsons_ModelSetting : ILoadJsonUserDefault<ModelSetting>
{
	public override string	getApiName() { return base.getApiName(); }

	protected override void setParamExtension( ref ISetting val )
	{
		ModelSetting setting = val as ModelSetting;

		// Conversion runs only when dmy is true; otherwise the capsule fields and death_waittime
		// keep their defaults of 0 and the zero vector.
		if( setting.dmy == true )
		{
			setting.capsule_height = ILoadJsonsUserConverter.ParseFloat( setting.height );
			setting.capsule_radius = ILoadJsonsUserConverter.ParseFloat( setting.radius  );
			setting.capsule_center = ILoadJsonsUserConverter.ParseVector3( setting.center  );
			setting.death_waittime = ILoadJsonsUserConverter.ParseFloat( setting.death_seconds );
		}
		
		val = setting;

		base.setParamExtension( ref val );
	}
	override public ModelSetting Get( string index )
	{
		// A missing key returns null without indexing data, so callers must check for null.
		if( data.ContainsKey( index ) == false)
		{
			return null;
		}

		return data[ index ];
	}
	
}


[Serializable]
public class ModelSetting : ISetting
{
	public ModelSetting(){}
	public double radius				{ get ; set ; }	//1	幅
	public double height				{ get ; set ; }	//2	高さ
	public string center				{ get ; set ; }	//3	中心
	public string fx_damage				{ get ; set ; }	//4	ダメージ演出ID	0	指定しない
	public string fx_death				{ get ; set ; }	//5	死亡演出ID	0	指定しない

	public double death_seconds			{ get ; set ; }

	public float capsule_radius			{ get ; set ; }
	public float capsule_height			{ get ; set ; }
	public Vector3 capsule_center		{ get ; set ; }

	public float death_waittime			{ get ; set ; }

	public ModelSetting Clone()
	{
		// Every field declared here is a number, a string or a Vector3 struct, so the copy can be
		// changed without affecting the original.
		return (ModelSetting)MemberwiseClone();
	}

}
