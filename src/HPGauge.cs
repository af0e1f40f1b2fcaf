/*
 * A parameter whose label reads value over maximum, for example "30/100", with both min and max
 * checks switched on.
 */
using UnityEngine;

public class HPGauge : IParam {

	public HPGauge()
	{
		MinCheck = true;
		MaxCheck = true;
	}
	
	public override void ViewLabel ()
	{
		if( viewlabel != null )
		{
			viewlabel.text = string.Format("{0}/{1}",Value,MaxValue);
		}
	}
}
