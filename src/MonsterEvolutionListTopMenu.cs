/*
 * Registers itself with the parent MonsterEvolution on awake and sets the list title to the first
 * comma-separated part of the Monster.EvolutionListTitle message.
 */
using System;
using UnityEngine;

public class MonsterEvolutionListTopMenu : TrnMonsterListTopMenuBase
{
	MonsterEvolution evolutionRoot;

	#region implemented abstract members of TrnMonsterListTopMenuBase

	protected override void awakeControll()
	{
		base.awakeControll();

		evolutionRoot = transform.parent.GetComponent<MonsterEvolution>();
		if (evolutionRoot != null)
		{
			evolutionRoot.SetEvolutionListTopMenu(this);
		}

		string[] strs = Messages.get(
			LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.EvolutionListTitle"
			).Split(',');
		if (strs != null)
		{
			SetTitle(strs[0]);
		}
	}


	#endregion
}
