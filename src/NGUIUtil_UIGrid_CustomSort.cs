/*
 * A UIGrid that orders children with a replaceable comparison, defaulting to child name, and can
 * copy another grid's layout settings before re-laying itself out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIUtil_UIGrid_CustomSort : UIGrid {
	public Comparison<Transform> method = (a, b) => string.Compare(a.name, b.name);
	protected override void Sort(List<Transform> list) {
		list.Sort(method);
	}

	public NGUIUtil_UIGrid_CustomSort SetValiable(UIGrid c)
	{
		this.arrangement = c.arrangement;
		this.maxPerLine = c.maxPerLine;
		this.cellWidth = c.cellWidth;
		this.cellHeight = c.cellHeight;
		this.animateSmoothly = c.animateSmoothly;
		this.sorted = c.sorted;
		this.hideInactive = c.hideInactive;
		this.keepWithinPanel = c.keepWithinPanel;
		// Flags a re-layout so the copied settings take effect.
		this.repositionNow = true;
		// Returns this so calls can be chained.
		return this;
	}
}
