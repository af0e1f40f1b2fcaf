using UnityEngine;

/// <summary>
/// The small status gauge over a character in battle ("mini_status@name"): knows its character
/// and shows the icon of the last buff or debuff applied, as a sprite "status_icon_NN" on its
/// child named icon_status (hidden for NONE).
/// </summary>
public class MiniStatusControll : MonoBehaviour
{
	public AppCharacter TargetChr;

	public void ReqShowStatusIcon(ChrDefine.eStatus st)
	{
		Transform icon = transform.Find("icon_status");
		if (icon == null)
		{
			return;
		}
		UISprite sprite = icon.GetComponent<UISprite>();
		icon.gameObject.SetActive(st != ChrDefine.eStatus.NONE);
		if (sprite != null && st != ChrDefine.eStatus.NONE)
		{
			sprite.spriteName = string.Format("status_icon_{0:00}", (int)st);
		}
	}
}
