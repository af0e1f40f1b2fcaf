using UnityEngine;
using System.Linq;

/// <summary>
/// Header bar of the owned-card lists: title, the number of cards held against the box size, and
/// back, sort and filter buttons that call what the owning screen set. The tabs and the expand
/// button start hidden; the card box shows them.
/// </summary>
public class TrnMonsterListTopMenuBase : UIControllBase
{
	private UIButton sortBtn;
	private UIButton filterBtn;
	private UIButton backBtn;

	private UILabel Label_down;
	private UILabel Label_up;
	private UILabel title_name;

	private GameObject backbuttonTarget;
	private string backbuttonMethod;
	private System.Action onSortDialog;
	private System.Action onFilterDialog;

	protected GameObject tab_item;
	protected GameObject tab_chara;
	protected GameObject btn_03;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetTitle(string title)
	{
		if (title_name != null)
		{
			title_name.text = title;
		}
	}

	public void SetBackButtonMethod(GameObject target, string clickmethod)
	{
		backbuttonTarget = target;
		backbuttonMethod = clickmethod;
	}

	public void SetSortAndFilterDialogMethod(System.Action openSortDialog, System.Action openFilterDialog)
	{
		onSortDialog = openSortDialog;
		onFilterDialog = openFilterDialog;
	}

	/// <summary>
	/// Shows the cards held over the box size (maxInventory); the count turns red past the size.
	/// </summary>
	public void UpdateNumLabel()
	{
		int having = MonsterManager.JoinOfHaving().Count();
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		int max = profile != null ? profile.maxInventory : 0;
		if (Label_up != null)
		{
			Label_up.color = having > max ? Color.red : Color.white;
			Label_up.text = having.ToString();
		}
		if (Label_down != null)
		{
			Label_down.text = max.ToString();
		}
	}

	private void OnBackButton()
	{
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	private void OnSortButton()
	{
		if (onSortDialog != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			onSortDialog();
		}
	}

	private void OnFilterButton()
	{
		if (onFilterDialog != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			onFilterDialog();
		}
	}

	protected override void awakeControll()
	{
		title_name = getWidget<UILabel>("title_name");
		Label_down = getWidget<UILabel>("Label_down");
		Label_up = getWidget<UILabel>("Label_up");

		backBtn = getWidgetContainer<UIButton>("btn_back");
		if (backBtn != null)
		{
			AddEventTrigger(backBtn.gameObject, this, "OnBackButton");
		}
		sortBtn = getWidgetContainer<UIButton>("UI_btn_01");
		if (sortBtn != null)
		{
			AddEventTrigger(sortBtn.gameObject, this, "OnSortButton");
		}
		filterBtn = getWidgetContainer<UIButton>("UI_btn_02");
		if (filterBtn != null)
		{
			AddEventTrigger(filterBtn.gameObject, this, "OnFilterButton");
		}

		Transform t = transform.Find("tab_item");
		tab_item = t != null ? t.gameObject : null;
		t = transform.Find("tab_cher");
		tab_chara = t != null ? t.gameObject : null;
		UIButton expand = getWidgetContainer<UIButton>("UI_btn_03");
		btn_03 = expand != null ? expand.gameObject : null;
		foreach (GameObject go in new GameObject[] { tab_item, tab_chara, btn_03 })
		{
			if (go != null)
			{
				go.SetActive(false);
			}
		}

		UpdateNumLabel();
	}
}
