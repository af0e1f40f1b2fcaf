/*
 * Load list whose only entry is the purchase-setting JSON loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class LSUser_Purchase<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_PurchaseSetting)
		};
	}
}
