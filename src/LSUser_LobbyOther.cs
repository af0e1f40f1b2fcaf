/*
 * Gives T a load stream collection whose List override returns two types, LoadJsons_LobbyOtherHint
 * and LoadJsons_LobbyOtherSerial, in that order.
 */
using System;
using System.Collections.Generic;

public class LSUser_LobbyOther<T> : ILoadStreamUserCollection<T>
{
    public LSUser_LobbyOther()
    {
    }

	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyOtherHint),
            typeof(LoadJsons_LobbyOtherSerial),
		};
	}
}
