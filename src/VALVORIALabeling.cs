/*
 * After the base components are added, stores the parent object and the first child UILabel's
 * object in Labeling's static fields.
 */
using UnityEngine;
using static ChrDefine;

using ActionsOfVALVORIA;

public class VALVORIALabeling : VALVORIADefault{
	public VALVORIALabeling():base(){}

	protected override void AddComponentList ()
	{
		base.AddComponentList ();
		Labeling.effect_layerObject = parent_transform.gameObject;
		Labeling.effect_labelObject = newpref.GetComponentInChildren<UILabel>().gameObject;
	}
	
}
