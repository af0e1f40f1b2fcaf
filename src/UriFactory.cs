/*
 * Holds configuration-side data shapes: a static lookup that fetches a named XmlDocument through
 * LoaderAttatch, a settings element of display, combat, camera and dialog values, a key enum, an
 * XML path and node pair, and a name-to-Xmlset map.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using System.Xml;
using UnityEngine;
using Object=UnityEngine.Object;


public class FactoryUriList : Singleton<FactoryUriList>{

	//コンストラクタ
	public FactoryUriList (){}

	//インタフェース
	//キーに基づいて、XmlDocumentを返す。
	public static XmlDocument get ( string name ){
		// Static, so callers need no singleton instance; the result is whatever LoaderAttatch
		// returns for the name.
		return LoaderAttatch.getConfigData( name );
	}
}

public class UriElement : UriElementBase {
	public UriElement(){
		// Hit points and damage rate start at 1, while the other numeric settings keep their
		// default of 0, so an element read without those two values still has 1 for each.
		hitpoint = 1;
		st_damage_rateing = 1;
	}


	//コンフィグで指定されたアニメ、オーバーライド無視を制御
	public bool Dont_Animator_Controll { get; set; }

	public string seq { get; set; }
	public float seq_time { get; set; }
	public string seq_value { get; set; }
	
	public string icon { get; set; }	
	public string attackstyle { get; set; }
	public string skillstyle { get; set; }
	public string style { get; set; }
	public string enemytype { get; set; }
	public string attacktype { get; set; }
	public float capsule_radius { get; set; }
	public float capsule_height { get; set; }
	public float capsule_center { get; set; }
	public int hitpoint { get; set; }
	public float damage_waittime { get; set; }
	public float death_waittime { get; set; }
	public float attack_reload { get; set; }
	public string fx_attack { get; set; }
	public string fx_death { get; set; }
	public string fx_attack_type { get; set; }
	public bool fx_totarget { get; set; }
	public bool fx_ontarget { get; set; }
	public int st_damage_rateing { get; set; }
	public int st_offence { get; set; }
	public int st_defence { get; set; }
	public int st_attribute { get; set; }
	public int st_critical { get; set; }

	public int orthographic { get; set; }
	public float side { get; set; }
	public float distance { get; set; }
	public float height { get; set; }
	public float positionDamping { get; set; }
	public float rotationDamping { get; set; }
	public float diffSpeed { get; set; }

	public float nearClipPlane { get; set; }
	public float farClipPlane { get; set; }

	public int fieldOfView_s { get; set; }
	public int fieldOfView_m { get; set; }
	public int fieldOfView_l { get; set; }

	public float orthographicSize_s { get; set; }
	public float orthographicSize_m { get; set; }
	public float orthographicSize_l { get; set; }
	
	public string viewportname { get; set; }

	public string sortDialogName { get; set; }
	public string filterDialogName { get; set; }

}

//Basedir Enum

public abstract class UriOfBase {

	/// <summary>
	/// Values run in declared order from 0 for elements to 6 for decorat.
	/// </summary>
	public enum key{
		elements = 0,
		position,
		rotation,
		scale,
		name,
		basedir,
		decorat,
	}
}


public class Xmlset {
	public string path;
	public string node;
}

public class UriOfXml {
	/// <summary>
	/// Each read builds a new empty dictionary, so entries a caller adds are not kept between
	/// reads.
	/// </summary>
	public static Dictionary<string, Xmlset> uris {
		get {
			var dic = new Dictionary<string, Xmlset>();
			return dic;
		}
	}
}
