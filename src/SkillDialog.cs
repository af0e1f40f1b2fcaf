/*
 * A skill dialog whose close button and any child collider named "fade" both call CloseDialog. Its
 * scroll panel, grid and first grid item come from under "win_scroll". CreateDialog instantiates
 * the prefab, parents it and adds this component. RepositionCoroutine makes the scroll panel
 * non-static and asks the grid to reposition. It waits for the grid's callback and a further
 * frame, then marks the panel static again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class SkillDialog : UIControllBase
{
	UIPanel uiPanel;
	UIButton closeBtn;
	GameObject itemOrigin;
	GameObject scrollObj;
	UIPanel uiScrollPanel;
	UIGrid uiScrollGrid;

	bool gridRepositionFinish = false;

	private void UIPanelStatic(bool value)
	{
		this.uiScrollPanel.widgetsAreStatic = value;
	}

	private void UIReposition ()
	{
		this.uiScrollGrid.sorted = true;
		// Cleared before the request so the wait loop only ends on this reposition's callback.
		gridRepositionFinish = false;
		this.uiScrollGrid.onReposition = OnRepositionGrid;
		this.uiScrollGrid.repositionNow = true;
	}

	private void OnRepositionGrid()
	{
		gridRepositionFinish = true;
	}

	private void refreshUIPanelStatic ()
	{
		StartCoroutine(RepositionCoroutine());
	}

	private IEnumerator RepositionCoroutine()
	{
		UIPanelStatic( false );
		yield return 0;
		UIReposition();
		yield return 0;
		while(!gridRepositionFinish) {
			yield return 0;
		}
		yield return 0;
		UIPanelStatic( true );
	}

	protected override void awakeControll()
	{
		this.uiPanel = base.GetComponent<UIPanel> ();
		// The dialog uses depth 100 and the scroll panel 101, so the list draws above the dialog
		// body.
		this.uiPanel.depth = 100;

		this.closeBtn = getWidgetContainer<UIButton>("Button");
		if(closeBtn)
		{
			LPDNGUI.AddEventTrigger(this.closeBtn.gameObject, this, "CloseDialog", "onClick");
		}

		foreach(BoxCollider bc in GetComponentsInChildren<BoxCollider>())
		{
			if(bc.name == "fade")
			{
				LPDNGUI.AddEventTrigger(bc.gameObject, this, "CloseDialog", "onClick");
			}
		}

		Transform obj = findObject<Transform>("win_scroll");
		if(obj)
		{
			this.scrollObj = obj.gameObject;
			this.uiScrollPanel = this.scrollObj.GetComponentInChildren<UIPanel>();
			this.uiScrollGrid = this.scrollObj.GetComponentInChildren<UIGrid>();
			this.uiScrollPanel.depth = 101;

			if (this.uiScrollGrid != null)
			{
				// The grid's first child is kept as the template item.
				Transform item = this.uiScrollGrid.transform.GetChild(0);
				if(item != null)
				{
					itemOrigin = item.gameObject;
				}
			}
		}
	}


	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{
	}

	public void OpenDialog ()
	{
		NGUITools.SetActive(this.gameObject, true);
	}

	public void CloseDialog ()
	{
		NGUITools.SetActive(this.gameObject, false);
	}

	/// <summary>
	/// Returns null when no prefab is given.
	/// </summary>
	public static SkillDialog CreateDialog(Transform parent, UnityEngine.Object prefabDialog)
	{
		SkillDialog retDialog = null;
		if(prefabDialog)
		{
			GameObject obj = Instantiate(prefabDialog) as GameObject;
			obj.name = "SkillDialog";
			SetParent(obj, parent);

			retDialog = obj.AddComponent<SkillDialog>();
		}

		return retDialog;
	}
}
