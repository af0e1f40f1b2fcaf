/*
 * Handles back navigation for the evolution screen. backState2 finds UI objects by name: if an
 * evolution selection clone is open, MonsterEvolution.BuckKeyMethodDone handles it; otherwise the
 * state returns to the Monster lobby.
 */
using System;
using UnityEngine;

internal class APEvent_Lobby_MonsterShinka : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Monster);
	}

	void Update() {
	}

	void backState2() {
		GameObject reference = GameObject.Find("Lobby_MonsterShinka/UILayerNonCamera");
		GameObject Footer = reference.transform.Find("UI_layout_collection_btn").gameObject;

		// Both branches play the cancel sound; which one runs depends only on whether the clone
		// exists in the scene.
		GameObject gameObjectHensei = GameObject.Find("UI_layout_evolution_selection(Clone)");
		if(gameObjectHensei != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
			reference.GetComponent<MonsterEvolution>().BuckKeyMethodDone();
		} else {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
			changeState(typeof(LLState_Lobby_Monster));
		}
	}
}
