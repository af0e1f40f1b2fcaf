/*
 * Sets up the shop top screen. On awake it shows a banner taken from the banner settings, sets the
 * title text and makes the pay row open a web view. The web view prefab arrives through the
 * Attach_WebViewPrefab message, which creates it hidden and wires its close buttons.
 * OpenWebViewLaw and CloseWebView then toggle it and play a sound, and both do nothing until the
 * prefab has arrived.
 */
using UnityEngine;
using System.Linq;

public class ShopTopMenu : UIControllBase
{
	/// <summary>webviewプレハブ.</summary>
	GameObject prefab_webview;

	/// <summary>webviewロード画面.</summary>
	GameObject obj_webview;

	/// <summary>webview.</summary>
	UIUtil_WebView webview;

	private System.Collections.Generic.Dictionary<string, BannerList> getBanner()
	{
		// Returns every banner setting keyed by string.
		return ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
		
		
	}

	/// <summary>Webview矩形.</summary>
	private void Attach_WebViewPrefab(VALVORIASendMessageTelegram arg) {
		this.prefab_webview = arg.gameObject;

		// The instance is placed beside this menu, not under it.
		obj_webview = GameObject.Instantiate(this.prefab_webview) as GameObject;
		UIControllBase.SetParent(obj_webview, this.transform.parent);

		Transform tr;
		tr = obj_webview.transform.Find("area");
		if(tr){
			// The web view component is added only when an "area" child exists, and it is sized
			// against the instantiated root.
			this.webview = tr.gameObject.AddComponent<UIUtil_WebView>() as UIUtil_WebView;
			this.webview.SetViewSize(tr, obj_webview.transform);
		}

		tr = obj_webview.transform.Find("btn_close");
		if(tr){
			AddEventTrigger(tr.gameObject, this, "CloseWebView", "onClick");
		}

		tr = obj_webview.transform.Find("btn_close_down");
		if(tr){
			AddEventTrigger(tr.gameObject, this, "CloseWebView", "onClick");
		}

		// Kept hidden until OpenWebViewLaw shows it.
		NGUITools.SetActive(obj_webview, false);
	}
	
	protected override void awakeControll()
	{
		Transform banner = transform.FindChild("banner");
		if( banner ) {
			UISprite banner_sprite = banner.GetComponent<UISprite>();
			// Takes the first banner whose Type is 5. With no match, FirstOrDefault returns a
			// default pair whose Value is null, which the next check catches.
			var data = getBanner().FirstOrDefault(c => c.Value.Type == 5);
			if (data.Value != null){
				banner_sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(data.Value.Bundle, data.Value.Atlas);
				banner_sprite.spriteName = data.Value.Image;
			}
		}

		Transform title = transform.FindChild("window/Label");
		if( title != null ) {
			UILabel txt_title = title.GetComponent<UILabel>();
			if ( txt_title != null ) {
				txt_title.text = Messages.get( transform, "APEvent_Lobby_Shop.Description" );
			}
		}

		Transform pay_template = transform.FindChild("pay_row");
		if(pay_template){
			AddEventTrigger(pay_template.gameObject, this, "OpenWebViewLaw", "onClick");
		}
	}
	
	protected override void startControll()
	{
	}
	
	protected override void updateControll()
	{
	}
	
	protected override void destroyControll()
	{
	}

	private void OpenWebViewLaw() {
		if(obj_webview) {
			//SEの再生
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

			string URL = string.Empty;
			// The address comes from the localized message key.
			URL += Messages.get( transform, "APEvent_Lobby_Shop.Law_URL");

			// The view is resized before loading so the page fills the current area.
			webview.SetViewSize();
			webview.LoadURL(URL);

			NGUITools.SetActive(obj_webview, true);
		}
	}

	private void CloseWebView() {
		if(obj_webview) {
			//SEの再生
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

			NGUITools.SetActive(obj_webview, false);
		}
	}
}
