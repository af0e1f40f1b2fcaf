using UnityEngine;

/// <summary>
/// Sort dialog of the owned-card lists: the pressed button's index goes to the list's SortList.
/// </summary>
public class TrnMonsterSortDialog : SortDialogControll<TrnMonsterListBase.SortType>
{
	/// <summary>
	/// The most recently created dialog; IsActiveDialog reads it.
	/// </summary>
	private static TrnMonsterSortDialog instance = null;

	public static bool IsActiveDialog
	{
		get { return instance != null ? instance.gameObject.activeSelf : false; }
	}

	/// <summary>
	/// Opens on the list's current choice; the list's own method gets the result.
	/// </summary>
	public void OpenDialog(TrnMonsterListBase list)
	{
		if (list == null)
			return;
		OpenDialog(list.gameObject, (int)list.NowSortType, "SortList");
	}

	public static TrnMonsterSortDialog CreateDialog(UnityEngine.Object prefabDialog,
	                              UnityEngine.Object prefabScroll,
	                              UnityEngine.Object prefabButton,
	                              string[] buttonTexts)
	{
		TrnMonsterSortDialog newDialog = null;
		if (prefabDialog && prefabScroll && prefabButton)
		{
			GameObject dialog = Instantiate(prefabDialog) as GameObject;
			GameObject scroll = Instantiate(prefabScroll) as GameObject;
			scroll.name = "SortScroll";
			UIControllBase.SetParent(scroll, dialog);

			newDialog = dialog.AddComponent<TrnMonsterSortDialog>();
			newDialog.CreateButton(prefabButton, buttonTexts);
			newDialog.CloseDialog();

			instance = newDialog;
		}
		return newDialog;
	}
}
