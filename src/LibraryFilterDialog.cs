using UnityEngine;

/// <summary>
/// Filter dialog of the card library: one flag per filter goes to the list's FilterList.
/// </summary>
public class LibraryFilterDialog : FilterDialogControll<MonsterLibraryList.FilterFlag>
{
	/// <summary>
	/// The most recently created dialog; IsActiveDialog reads it.
	/// </summary>
	private static LibraryFilterDialog instance = null;

	public static bool IsActiveDialog
	{
		get { return instance != null ? instance.gameObject.activeSelf : false; }
	}

	/// <summary>
	/// Opens on the list's current choice; the list's own method gets the result.
	/// </summary>
	public void OpenDialog(MonsterLibraryList list)
	{
		if (list == null)
			return;
		OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
	}

	public static LibraryFilterDialog CreateDialog(UnityEngine.Object prefabDialog,
	                              UnityEngine.Object prefabScroll,
	                              UnityEngine.Object prefabToggle,
	                              string[] toggleTexts)
	{
		LibraryFilterDialog newDialog = null;
		if (prefabDialog && prefabScroll && prefabToggle)
		{
			GameObject dialog = Instantiate(prefabDialog) as GameObject;
			GameObject scroll = Instantiate(prefabScroll) as GameObject;
			scroll.name = "FilterScroll";
			UIControllBase.SetParent(scroll, dialog);

			newDialog = dialog.AddComponent<LibraryFilterDialog>();
			newDialog.CreateButton(prefabToggle, toggleTexts);
			newDialog.CloseDialog();

			instance = newDialog;
		}
		return newDialog;
	}
}
