/*
 * Shop list laid out by an NGUI UITable that parents the items and is sorted and repositioned on
 * request.
 */
using UnityEngine;

public class ShopListUITable : ShopListBase<ShopItem>
{
	private UITable listTable;
	
	protected override Transform initListView(Transform listView)
	{
		listTable = listView.GetComponentInChildren<UITable>();
		return listTable != null ? listTable.transform : null;
	}
	
	protected override void uiReposition()
	{
		listTable.sorted = true;
		gridRepositionFinish = false;
		// The callback is set before repositionNow so OnRepositionGrid can report completion.
		listTable.onReposition = OnRepositionGrid;
		listTable.repositionNow = true;
	}
}
