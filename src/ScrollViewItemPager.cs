/*
 * A pager row that shows the one-based current page over the total. Its two arrow buttons move
 * nowPage by one, staying within 0 to maxPage - 1, and pass the new zero-based page to the
 * delegate given by SetDelegate.
 */
using UnityEngine;

/// <summary>
/// ページャー
/// </summary>
public class ScrollViewItemPager : ScrollViewItemBase
{
	/// <summary>
	/// Both numbers are padded to three digits, so page index 1 of 3 shows 002/003.
	/// </summary>
	protected const string PAGE_FORMAT = "{0:000}/{1:000}";
	protected const string LEFT_BUTTON_NAME = "Arrow_right";
	protected const string RIGHT_BUTTON_NAME = "Arrow_left";

	/// <summary>現在ページ.</summary>
	protected int nowPage;

	/// <summary>最大ページ数.</summary>
	protected int maxPage;

	protected ScrollViewBase scrollView;

	private System.Action<int> changePageAction = null;

	public void SetPagerInfo(ScrollViewBase view, int nowpage, int maxpage)
	{
		this.nowPage = nowpage;
		this.maxPage = maxpage;
		this.scrollView = view;
	}

	public void SetDelegate(System.Action<int> change)
	{
		changePageAction = change;
	}
	
	protected override void awakeControll()
	{
		this.setEventTrigger(ScrollViewItemPager.LEFT_BUTTON_NAME, "OnLeftButtonMethod");
		this.setEventTrigger(ScrollViewItemPager.RIGHT_BUTTON_NAME, "OnRightButtonMethod");
	}
	
	protected override void updateControll()
	{
		// Rewritten every frame, so the text follows nowPage after each press.
		this.setLabel("Label", string.Format(ScrollViewItemPager.PAGE_FORMAT, this.nowPage + 1, this.maxPage));
	}

	private
	void
	OnLeftButtonMethod()
	{
		// A press on the first page is ignored.
		if (0 >= this.nowPage) {
			return;
		}

		--this.nowPage;

		if (changePageAction != null) {
			changePageAction.Invoke (this.nowPage);
		}
	}

	private
	void
	OnRightButtonMethod()
	{
		// With 3 pages, index 2 is the last one: 3 <= 2 + 1, so the press is ignored.
		if (this.maxPage <= this.nowPage + 1) {
			return;
		}

		++this.nowPage;

		if (changePageAction != null) {
			changePageAction.Invoke(this.nowPage);
		}
	}
}
