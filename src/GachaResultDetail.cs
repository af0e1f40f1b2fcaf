using UnityEngine;

/// <summary>
/// The detail view of a drawn card; its character is hidden while a cut-in plays over it.
/// </summary>
public class GachaResultDetail : MonoBehaviour
{
	public void SetCharactorVisibility(bool visible)
	{
		Transform chara = transform.Find("Chara");
		if (chara != null)
		{
			NGUITools.SetActive(chara.gameObject, visible);
		}
	}
}
