/*
 * Gives T a load stream collection whose List override returns the single type
 * LoadJsons_LobbyMonster.
 */
using System;
using System.Collections.Generic;

public class LSUser_LobbyMonster<T> : ILoadStreamUserCollection<T>
{
    public LSUser_LobbyMonster()
    {
    }

	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyMonster)
		};
	}
}
