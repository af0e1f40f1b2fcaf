using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sort dialog of the friend list and the request list: one button per FriendSortType, the
/// choice sent back to the list as Sort(int).
/// </summary>
public class FriendSortDialog : SortDialogControll<FriendListBase<FriendListItem>.FriendSortType>
{
	/// <summary>
	/// True while a friend sort dialog is shown.
	/// </summary>
	public static bool IsActiveDialog
	{
		get { return FindObjectOfType<FriendSortDialog>() != null; }
	}

	/// <summary>
	/// Builds the dialog from its window, scroll and button prefabs; it starts closed.
	/// </summary>
	public static FriendSortDialog CreateSortDialog(GameObject prefabDialog, GameObject prefabScroll, GameObject prefabButton)
	{
		GameObject dialog = Instantiate(prefabDialog) as GameObject;
		GameObject scroll = Instantiate(prefabScroll) as GameObject;
		// The base finds its scroll by this name when the component wakes.
		scroll.name = "SortScroll";
		SetParent(scroll, dialog);
		FriendSortDialog sortDialog = dialog.AddComponent<FriendSortDialog>();
		sortDialog.CreateButton(prefabButton, SortButtonText);
		sortDialog.CloseDialog();
		return sortDialog;
	}

	/// <summary>
	/// The lists take the choice in Sort(int), so that is the default receiver method.
	/// </summary>
	public new void OpenDialog(GameObject receiver, int activeToggle, string methodName = null)
	{
		base.OpenDialog(receiver, activeToggle, string.IsNullOrEmpty(methodName) ? "Sort" : methodName);
	}

	/// <summary>
	/// One label per FriendSortType in enum order, from the common master's sort_button texts; a
	/// type without a text shows its name.
	/// </summary>
	private static string[] SortButtonText
	{
		get
		{
			Dictionary<string, string> arr_msg = MstDefinesGetter.GetCommon().sort_button;
			List<string> sortName = new List<string>();
			foreach (object obj in System.Enum.GetValues(typeof(FriendListBase<FriendListItem>.FriendSortType)))
			{
				sortName.Add(arr_msg.ContainsKey(obj.ToString()) ? arr_msg[obj.ToString()] : obj.ToString());
			}
			return sortName.ToArray();
		}
	}
}
