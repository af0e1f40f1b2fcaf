/*
 * Shop list view hook that handles buying the ShopProductData passed in.
 */
using UnityEngine;

namespace com.norrobex.framework.logic.shop {
	public interface IShopListView  {
		void ExecBuyItem(ShopProductData shopItemData);
	}
}
