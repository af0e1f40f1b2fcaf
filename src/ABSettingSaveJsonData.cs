/*
 * Derives from SaveJsonData and adds no members; its constructor only runs the base constructor.
 */
using LoadRecoverActions2;
using UnityEngine;

public class ABSettingSaveJsonData : SaveJsonData
{
	public ABSettingSaveJsonData () : base()
	{
	}
}
