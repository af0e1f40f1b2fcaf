using UnityEngine;

/// <summary>
/// The limit break ("rebirth") banner of the strengthening result, shown and hidden as a whole.
/// </summary>
public class Rebirth : UIControllBase
{
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
}
