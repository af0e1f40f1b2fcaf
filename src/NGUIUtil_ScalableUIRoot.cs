/*
 * Recomputes the NGUI UIRoot height from the manual width and height in LoaderSetting. It does
 * this only on frames where the screen size differs from the last one handled, or while
 * screen_debuging is set. It also keeps public static screen and size values.
 */
using UnityEngine;

public class NGUIUtil_ScalableUIRoot : MonoBehaviour {

	private UIRoot root;
	private Vector2 lastSize = new Vector2();
	private static Vector2 _screen =new Vector2 ( Screen.width , Screen.height);
	/// <summary>
	/// Both terms use the current screen here, so size starts at 1 until setScreen recomputes it.
	/// </summary>
	private static float _size = (screen.x * Screen.height) / ( screen.y * Screen.width); //0.75f

	public static Vector2 screen {get{ return _screen; }}
	public static float size {get{ return _size; } }

	public int mHeight { get { return LoaderSetting.instance.screen_manualHeight;} }
	public int mWidth { get {return LoaderSetting.instance.screen_manualWidth;} }

	/**
	 *  Android・IPhoneなどでは画面サイズが変更したときだけ、NGUIの画面サイズを書き換える。
	 */
	private bool isScaled {
		get {
			return LoaderSetting.instance.screen_debuging 
				|| lastSize.x != Screen.width 
					|| lastSize.y != Screen.height
				;
		}
	}

	void setLastScreenSize(){
		lastSize.x = Screen.width;
		lastSize.y = Screen.height;
		Debug.Log( "last screen at {0}" , lastSize );
		var independens = gameObject.GetComponentsInChildren<UIAnchor> ();
		foreach( var e in independens ){
			e.enabled = true;
		}
	}


    void Update()
    {
        if (!isScaled) return;
		if (root == null) root = GetComponent<UIRoot> ();
        // Returning here does not record the size, so the check repeats every frame until the root
        // and settings are ready.
        if (!root || mWidth <= 0 || mHeight <= 0) return;

		int 	h = mHeight;
		int 	w = mWidth;
		// h works out to Screen.height * mWidth / Screen.width; for example, manual 640 x 960 on a
		// 1080 x 1920 screen gives 1920 * 640 / 1080 = 1137 after truncation.
		float widthFixRate = ( (float)( Screen.height * mWidth ) / (float)( Screen.width * mHeight ));
		float heightFixRate = ( (float)( Screen.width * mHeight ) / (float)( Screen.height * mWidth ));
		h = (int)( h * widthFixRate );
		w = (int)( w * heightFixRate );

		if (root.scalingStyle == UIRoot.Scaling.FixedSize) {
			root.manualHeight = h;
		} else {
			root.minimumHeight = h;
			root.maximumHeight = h;
			setScreen ();
		}

		Debug.Log ("scalable \n{0}, {1}, {2}" , root.scalingStyle , root.minimumHeight, LoaderSetting.instance.screen_manualWidth );
		setLastScreenSize ();
	}

	void setScreen(){
		_screen = new Vector2 ( LoaderSetting.instance.screen_manualWidth , root.minimumHeight );
		_size = (screen.x * Screen.height) / ( screen.y * Screen.width); //0.75f
		Debug.Log ("set screen {0}" , screen);
	}

}
