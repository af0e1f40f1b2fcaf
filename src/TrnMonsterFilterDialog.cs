using UnityEngine;

/// <summary>
/// Filter dialog of the owned-card lists: one flag per filter goes to the list's FilterList.
/// </summary>
public class TrnMonsterFilterDialog : FilterDialogControll<TrnMonsterListBase.FilterFlag>
{
	/// <summary>
	/// The most recently created dialog; IsActiveDialog reads it.
	/// </summary>
	private static TrnMonsterFilterDialog instance = null;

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
		OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
	}

	public static TrnMonsterFilterDialog CreateDialog(UnityEngine.Object prefabDialog,
	                              UnityEngine.Object prefabScroll,
	                              UnityEngine.Object prefabToggle,
	                              string[] toggleTexts)
	{
		TrnMonsterFilterDialog newDialog = null;
		if (prefabDialog && prefabScroll && prefabToggle)
		{
			GameObject dialog = Instantiate(prefabDialog) as GameObject;
			GameObject scroll = Instantiate(prefabScroll) as GameObject;
			scroll.name = "FilterScroll";
			UIControllBase.SetParent(scroll, dialog);

			newDialog = dialog.AddComponent<TrnMonsterFilterDialog>();
			newDialog.CreateButton(prefabToggle, toggleTexts);
			newDialog.CloseDialog();

			instance = newDialog;
		}
		return newDialog;
	}
}
