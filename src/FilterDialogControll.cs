/*
 * Shows a dialog with one toggle for each value of the enum T and reports the chosen toggles back
 * with SendMessage. CreateButton builds the toggles, and OpenDialog shows the dialog and applies
 * the starting flags. OnOk sends a bool array to the receiver's method, which is "ListFilter"
 * unless another name was given, and then hides the dialog. awakeControll must run first, because
 * it creates the toggle lists and finds the scroll panel and grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FilterDialogControll<T> : UIControllBase where T : System.IConvertible
{

	UIButton okBtn;
	UIButton cancelBtn;
	UIButton closeBtn;
	UILabel Label_title;

	UIPanel uiScrollPanel;
	UIGrid uiScrollGrid;
	bool gridRepositionFinish;

	string receiverMethodName = "ListFilter";

	List<string> filterToggleNames;
	List<UIToggle> filterToggles;

	GameObject receiverObject;
	GameObject scrollObj;

	void SetToggle(bool[] flags)
	{
		// Flags are applied only when there are at least as many flags as toggles; a shorter array
		// leaves every toggle unchanged.
		if (filterToggles.Count <= flags.Length) {
			int cnt = 0;
			foreach (UIToggle toggle in filterToggles) {
				toggle.value = flags[cnt];
				cnt++;
			}
	  }
    }

	void OnAllSelect()
	{
		filterToggles.ForEach (obj => obj.value = true);
	}
	
	void OnAllCancel()
	{
		filterToggles.ForEach (obj => obj.value = false);
	}

	void OnOk()
	{
		List<bool> flags = new List<bool> ();
		int cnt = 0;
		// Builds one flag per enum value, read by position, so it expects CreateButton to have
		// made exactly one toggle per value, in enum order.
		foreach (object enumValue in System.Enum.GetValues(typeof(T))) {
			flags.Add( filterToggles[cnt].value );
			cnt++;
		}

		receiverObject.SendMessage (receiverMethodName, flags.ToArray ());
		
		CloseDialog ();
	}
	
	void OnCancel()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        CloseDialog ();
	}

	void UIPanelStatic(bool value){
		uiScrollPanel.widgetsAreStatic = value;
	}
	
  void UIReposition() {

    uiScrollGrid.sorted = true;
    gridRepositionFinish = false;
    uiScrollGrid.onReposition = OnRepositionGrid;
    uiScrollGrid.repositionNow = true;
  }
  void OnRepositionGrid()
  {
    gridRepositionFinish = true;
  }

  void refreshUIPanelStatic()
  {
    StartCoroutine(RepositionCoroutine ());
  }

  /// <summary>
  /// Lets the panel update while the grid is repositioned, waits for the grid's onReposition
  /// callback plus one more frame, then marks the widgets static again so the panel stops
  /// rebuilding them.
  /// </summary>
  IEnumerator RepositionCoroutine()
  {
    // 　WidgetsAreStaticをリセット
    UIPanelStatic( false );
    yield return 0;

    UIReposition();
    yield return 0;

    while( !gridRepositionFinish ) {
      yield return 0;
    }
    yield return 0;

    // リポジション後にWidgetsAreStatic=trueで更新を行わないようにする
    UIPanelStatic( true );
    yield break;
  }
	
	protected void CreateButton(UnityEngine.Object prefabButton, string[] toggleTexts)
	{
		// If T is not an enum, no toggles are built.
		if (!typeof(T).IsEnum) return;

		int cnt = 0;
		foreach(string toggleName in System.Enum.GetNames(typeof(T))){
			GameObject obj = Instantiate (prefabButton) as GameObject;
			UIControllBase.SetParent (obj, uiScrollGrid.gameObject);
			// The zero-padded prefix keeps the grid's name sort in enum order; for example, index
			// 3 for "Fire" gives "03 Fire", which sorts after any "02 ..." entry.
			string order = string.Format ("{0:00} {1}", cnt, toggleName);
			obj.name = order;

            foreach( UILabel label in obj.GetComponentsInChildren<UILabel>(true) ) {
				// toggleTexts is indexed in step with the enum names, so it needs at least as many
				// entries as T has values.
				label.text = toggleTexts[cnt];
			}
			
			LPDNGUI.AddEventTrigger( obj, this, "OnFilterButton", EventTriggerType.onClick );

			filterToggleNames.Add( order );
			filterToggles.Add( obj.GetComponentInChildren<UIToggle>() );
			
			cnt++;
		}

        refreshUIPanelStatic();
	}


	#region Control function
	protected override void awakeControll()
	{
		filterToggleNames = new List<string> ();
		filterToggles = new List<UIToggle> ();

		// titleラベル追加
		Label_title = getWidget<UILabel>("title");
		if( Label_title != null )
			Label_title.text = "絞り込み";
		
		//closeButton取得
		closeBtn = getWidgetContainer<UIButton>("Button");
		if (closeBtn != null) {
			AddEventTrigger( closeBtn.gameObject, this, "onCloseButton", EventTriggerType.onClick);
        }

		UISprite fade = getWidget<UISprite>("fade");
		if( fade != null ) {
			// Tapping the fade backdrop closes the dialog without the cancel sound that
			// onCloseButton and OnCancel play.
			AddEventTrigger( fade.gameObject, this, "CloseDialog", EventTriggerType.onClick);
		}
		
		okBtn = getWidgetContainer<UIButton>("ok_btn");
		if (okBtn != null) {
			AddEventTrigger( okBtn.gameObject, this, "OnOk", EventTriggerType.onClick);
        }

		cancelBtn = getWidgetContainer<UIButton>("cancel_btn");
		if (cancelBtn != null) {
			AddEventTrigger( cancelBtn.gameObject, this, "OnCancel", EventTriggerType.onClick);
		}

		Transform scroll = findObject<Transform>("FilterScroll");
		if (scroll) {
			scrollObj = scroll.gameObject;
			
			uiScrollPanel = scrollObj.GetComponentInChildren<UIPanel>();
			uiScrollGrid = scrollObj.GetComponentInChildren<UIGrid>();
		}

		Transform transCloseBtn = findObject<Transform>("popup_window/Button");
		if (transCloseBtn) transCloseBtn.gameObject.SetActive (false);	
	}

	protected override void startControll()
	{

    }

	protected override void updateControll()
	{
		
	}		

	#endregion Control function

	#region Public Function
	
	public void OpenDialog(GameObject receiver, bool[] flags, string methodName=null)
	{
		receiverObject = receiver;

		if (!string.IsNullOrEmpty (methodName)) {
			// A name passed here replaces the receiver method for this OK and for every later one,
			// until another name is passed.
			receiverMethodName = methodName;
		}
		
		NGUITools.SetActive(gameObject, true);

		//フラグ反映
		SetToggle (flags);
		
	}
    public void onCloseButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        CloseDialog();
    }

	public void CloseDialog()
	{
		NGUITools.SetActive(gameObject, false);
	}
	#endregion Public Function

	//---- other-action method
    void OnFilterButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
    }
}
