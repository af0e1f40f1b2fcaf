/*
 * Contract for playing a telop, selected by the name passed to Play.
 */
using UnityEngine;

public interface IActionTelop
{
	void Play(string name);
}
