/*
 * Counts gold, silver and bronze boxes; Add increments the counter that matches a grade.
 */
using System;

using UnityEngine;

[System.Serializable]
public class TreasureBox : ISetting
{
	public enum Grade
	{
		gold	,
		silver	,
		bronze	,
		none	,
	}

	public TreasureBox(){}

	public int gold		= 0;
	public int silver	= 0;
	public int bronze	= 0;

	public void Add( Grade grade )
	{
	    // Grade.none, or any other value, matches no case and changes nothing.
	    switch( grade )
	    {
	    case Grade.gold  : gold   ++; break;
	    case Grade.silver: silver ++; break;
	    case Grade.bronze: bronze ++; break;
	    }
	}

}
