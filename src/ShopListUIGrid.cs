/*
 * Shop list laid out by an NGUI UIGrid, which holds the items and is sorted and repositioned on
 * request.
 */
using UnityEngine;

public class ShopListUIGrid : ShopListBase<ShopItem>
{
	private UIGrid listGrid;
	
	protected override Transform initListView(Transform listView)
	{
		listGrid = listView.GetComponentInChildren<UIGrid>();
		return listGrid != null ? listGrid.transform : null;
	}
	
	protected override void uiReposition()
	{
		listGrid.sorted = true;
		gridRepositionFinish = false;
		// The callback is set before repositionNow so OnRepositionGrid can report completion.
		listGrid.onReposition = OnRepositionGrid;
		listGrid.repositionNow = true;
	}
}
