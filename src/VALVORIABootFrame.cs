/*
 * After the base post-action, this picks a coroutine component by the prefab's name and adds it to
 * the parent object, setting its target and timer before calling setNext or Action.
 */
using System.Collections.Generic;

using UnityEngine;

public class VALVORIABootFrame : VALVORIADefault
{
	static Dictionary<string, int> priorityCount;

	public VALVORIABootFrame()
	{
	}

	public override void PostAction()
	{
		base.PostAction();
		GameObject newpref_go = parent_transform.gameObject;
		// Any other name adds no component.
		switch (newpref.name)
		{
			case "Title":
				newpref_go.AddComponent<VALVORIABootFrameCoroutine_Title>().setTarget(newpref).setTimer(parent_transform.gameObject).setNext();
				break;
			case "Copyright":
				newpref_go.AddComponent<VALVORIABootFrameCoroutine_Copyright>().setTarget(newpref).setTimer(parent_transform.gameObject).Action();
				break;
			default:
				break;
		}
	}
}
