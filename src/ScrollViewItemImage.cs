/*
 * Turns a card object into a plain icon. On awake it disables the card's buttons and alternating
 * display script, hides the new, rare and Label widgets, and keeps the card_base sprite, whose
 * atlas and sprite name Set replaces later.
 */
using UnityEngine;

/// <summary>
/// NGUIスクロールビューのアイテムに設定する画像.
/// </summary>
public class ScrollViewItemImage : UIControllBase
{
	/// <summary>キャラアイコンのオブジェクト.</summary>
	protected UISprite spr_base;

	// 初期化のときに半透明にしているオブジェクトを透過をやめる
	protected override void awakeControll()
    {
		// The search covers this object and its active descendants.
		UIButton[] buttons = this.gameObject.GetComponentsInChildren<UIButton>();
		if(buttons != null) {
			foreach(UIButton button in buttons) {
				button.enabled = false;
			}
		}

		ECC_DisplayAlternately colScript = gameObject.GetComponent<ECC_DisplayAlternately> ();
		if (colScript != null) {
			colScript.enabled = false;
		}

		// If card_base is missing, Set does nothing and EnabledBase reads as false and ignores
		// writes.
		this.spr_base = this.getWidget<UISprite>("card_base");

		this.SetWidgetEnable<UISprite>("new"             , false);
		this.SetWidgetEnable<UISprite>("rare"            , false);
		this.SetWidgetEnable<UILabel> ("Label"           , false);
    }

	/// <summary>
	/// スプライト変更.
	/// </summary>
	/// <param name="atlas">アトラス.</param>
	/// <param name="spriteName">スプライト名.</param>
	public
	void
	Set(UIAtlas atlas, string spriteName)
	{
		if (null == this.spr_base) {
			return;
		}
		
		this.spr_base.atlas = atlas;
		this.spr_base.spriteName = spriteName;
	}
	
	public
	void
	SetWidgetEnable<T>(string itemname, bool isenable) where T : UIWidget
	{
		T obj = this.getWidget<T>(itemname);
		if (obj != null) {
			obj.enabled = isenable;
		}
	}

	public bool EnabledBase
	{
		get
		{
			return this.spr_base != null ? this.spr_base.enabled : false;
		}
		set
		{
			if (this.spr_base != null) {
				this.spr_base.enabled = value;
			}
		}
	}
}
