using UnityEngine;

/// <summary>
/// The card library view of the older library screen: MonsterZukanDetail registers itself as its
/// detail and shows the view again when it closes.
/// </summary>
public class LibraryControll : UIControllBase
{
	public MonsterZukanDetail libraryDetail;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
}
