/*
 * Lists caption names; BattleTurnController passes them to IActionTelop.Play through ToString, and
 * None means no caption.
 */
using UnityEngine;

public abstract class TelopDefines
{
	public enum Telop
	{
		None = 0,
		GameStart,
		GameOver,
		Retire,
		GameClear,
		Player,
		Enemy,
		AppearBoss,
		VSInfo,
		Cutin_Player01,
		Cutin_Player02,
		Cutin_Player03,
		Cutin_Player04,
		Cutin_BreakShot,
		Wave
	}
}
