/*
 * Gives T a load stream collection whose List override returns LoadJsons_LobbyShopSetting followed
 * by LoadJsons_LobbyShopMenu.
 */
using System;
using System.Collections.Generic;

public class LSUser_LobbyShop<T> : ILoadStreamUserCollection<T>
{
	public LSUser_LobbyShop()
	{
	}

	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyShopSetting),
			typeof(LoadJsons_LobbyShopMenu)
		};
	}
}
