/*
 * Test screen for visual sequences: it loads the sequence whose ID is typed into a child input as
 * an additive BackGroundFrame state. It can also remove the current sequence or return to the boot
 * frame state.
 */
using System;

using UnityEngine;
using System.Xml.Serialization;
using MessagePack;


class APEvent_VSequenceViewer : AttachPrefabEvent_Base
{
	static public ILocationLoaderOnState sequence { get; set; }
	static public ILocationLoaderOnState prevScene { get; set; }


	void Start()
	{
		prevScene = new LLState_BootFrame();
	}

	void Event_Select_PrevScene()
	{
		BackGroundFrame.next_state = prevScene;
	}


	void Event_Select_RemoveSequence()
	{
		if(sequence != null)
		{
			Debug.Log("Remove sequence {0}", sequence);
			BackGroundFrame.RemoveLocation(sequence);
			sequence = null;
		}
	}

	void Event_Load_FromInput()
	{
		Event_Select_RemoveSequence();

		var treeID = gameObject.GetComponentInChildren<UIInput>();

		Action callback = ()=>{ Debug.Log("callback of VSequence"); };

    // int.Parse throws on a blank or non-numeric ID, and by then the old sequence has already been
    // removed.
    sequence = new LLState_VSequence(int.Parse(treeID.value), callback, null);
		BackGroundFrame.additive_state = sequence;
	}
}
