/*
 * Links a vertical scroll bar to a UI camera that moves over a grid. Recalculation measures the
 * camera's world view against the grid bounds, sizes the bar, stores the top and bottom camera
 * positions and sets the grid panel's clip region. UpdateScrollCamPos moves the camera between
 * those positions from the bar value, and UpdateScrollBar works the other way, deriving the bar
 * value from the camera's position. posOldCam is shared among these to tell when the camera has
 * moved.
 */
using UnityEngine;

public class ScrollBarControll : MonoBehaviour {

	public UIScrollBar scrollBar;
	public Bounds boundsGrid;
	public Vector3	posOldCam;
	private	Bounds boundsCamScrollArea;				//カメラが制限者内を動く場合に使用 カメラローカルポジションの最大最小値

	public Vector3	posMaxCam;
	public Vector3	posMinCam;

	public void Recalculation(UIDraggableCamera draggableCamera ,ref UIPanel uiGridPanel)
	{
		// Returns early when the panel is null or the bounds root has no children. Example: a view
		// 400 tall over a grid 1000 tall gives barSize 0.4.
		if(uiGridPanel == null) {
			return;
		}
		if(draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0) {
			return;
		}

		Camera cam = draggableCamera.camera;
		Vector3 camViewEnd;
		Vector3 camViewBegin;

		camViewEnd   = new Vector3(cam.rect.xMax * Screen.width, cam.rect.yMax * Screen.height, 0);
		camViewBegin = new Vector3(cam.rect.xMin * Screen.width, cam.rect.yMin * Screen.height, 0);
		camViewEnd   = cam.ScreenToWorldPoint(camViewEnd);			//カメラから見たスクリーン座標をワールド座標に変換
		camViewBegin = cam.ScreenToWorldPoint(camViewBegin);		//カメラから見たスクリーン座標をワールド座標に変換

		//グリッドの親オブジェクトA全体のワールド座標サイズを抽出
		boundsGrid = NGUIMath.CalculateAbsoluteWidgetBounds(draggableCamera.rootForBounds);
		float fullSizeY = boundsGrid.size.y;
		float camSizeY = Mathf.Abs(camViewEnd.y - camViewBegin.y);
		scrollBar.barSize = Mathf.Clamp01(camSizeY / fullSizeY);
		//カメラのローカル情報
		posOldCam = cam.transform.localPosition;

		boundsCamScrollArea = NGUIMath.CalculateRelativeWidgetBounds(draggableCamera.rootForBounds);
		posMaxCam = posMinCam = posOldCam;
		// Converts the view height into the bounds root's local units by the ratio of relative to
		// absolute grid height; the max and min y are then the camera centres where the view
		// touches the grid's top and bottom. Example: relative height 2000 (max 1000, min -1000),
		// absolute 1000, view 400 gives 800, so max 600 and min -600.
		float displaySizeY = camSizeY * boundsCamScrollArea.size.y / fullSizeY;

		posMaxCam.y = boundsCamScrollArea.max.y - displaySizeY * 0.5f;
		posMinCam.y = boundsCamScrollArea.min.y + displaySizeY * 0.5f;
		posMaxCam.x = posMinCam.x = boundsCamScrollArea.center.x;

		//カメラから見たグリッドパネルClipRegionを更新
		Vector3 camOffset = cam.transform.localPosition - uiGridPanel.transform.localPosition;
		Vector4 vClipRegion;
		vClipRegion.x = camOffset.x;
		vClipRegion.y = camOffset.y;
		vClipRegion.z = Mathf.Abs(camViewEnd.x - camViewBegin.x);
		vClipRegion.w = Mathf.Abs(camViewEnd.y - camViewBegin.y);

		// The clip size is scaled by the same relative-to-absolute ratio used for displaySizeY.
		vClipRegion.z *= boundsCamScrollArea.size.y / fullSizeY;
		vClipRegion.w *= boundsCamScrollArea.size.y / fullSizeY;

		if(uiGridPanel) {
			uiGridPanel.baseClipRegion = vClipRegion;
		}
	}

	/// <summary>
	/// Reads boundsCamScrollArea from the last Recalculation, so it must run after one; the given
	/// area's height replaces the view height in the end positions, and its size replaces the clip
	/// width and height.
	/// </summary>
	public void ChangeScrollArea(Bounds bounsArea ,ref UIPanel uiGridPanel)
	{
		//基準値更新
		Vector3 clipArea = bounsArea.size;
		posMaxCam.y = boundsCamScrollArea.max.y - clipArea.y * 0.5f;
		posMinCam.y = boundsCamScrollArea.min.y + clipArea.y * 0.5f;

		if(uiGridPanel != null)
		{
			Vector4 vClipRegion = uiGridPanel.baseClipRegion;
			vClipRegion.z = clipArea.x;
			vClipRegion.w = clipArea.y;
			uiGridPanel.baseClipRegion = vClipRegion;
		}
	}

	//スクロールバーに処理をアタッチ
	public void SetScrollCallBack(EventDelegate.Callback callback)
	{
		EventDelegate.Add(scrollBar.onChange, callback);
	}

	//スクロールバーのValueに合わせてカメラの位置を調整
	public Vector3 UpdateScrollCamPos(ref UnityEngine.Camera cam)
	{
		// Moves only when there is a range and the bar is shorter than its track: value 0 puts the
		// camera at posMaxCam and 1 at posMinCam. posOldCam is updated either way, so
		// UpdateScrollBar treats the camera as unmoved.
		if( Vector3.Distance(posMaxCam, posMinCam) > 0.001F && scrollBar != null && scrollBar.barSize < 1.0F)
		{
			//スクロール
			cam.transform.localPosition = Vector3.Lerp(posMaxCam, posMinCam, scrollBar.value);
		}

		//カメラのローカル情報を更新する
		posOldCam = cam.transform.localPosition;

		return posOldCam;
	}

	//スクロールバーのリサイズのみ
	//アイテムの数が変更してScrollButtleNumを超えた場合などに処理される 開始時呼ばれない可能性あり
	public void UpdateScrollBar(UIPanel uiGridPanel , UIDraggableCamera draggableCamera)
	{
		if(uiGridPanel && scrollBar != null) {
			if(draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0) {
				// With no content, the bar fills the whole track.
				scrollBar.barSize = 1.0f;
				return;
			}
			UnityEngine.Camera cam = draggableCamera.camera;

			//カメラのローカルポジションが変更した場合のみ
			if(Vector3.Distance(posOldCam, cam.transform.localPosition) <= 0.0F) {
				return;
			}
			posOldCam = cam.transform.localPosition;

			//カメラから見たスクリーン座標上での端を取得
			Vector3 camViewEnd   = new Vector3(cam.rect.xMax * Screen.width, cam.rect.yMax * Screen.height, 0);
			Vector3 camViewBegin = new Vector3(cam.rect.xMin * Screen.width, cam.rect.yMin * Screen.height, 0);
			//カメラから見たスクリーン座標をワールド座標に変換
			camViewEnd   = cam.ScreenToWorldPoint(camViewEnd);
			camViewBegin = cam.ScreenToWorldPoint(camViewBegin);

			//スクロールバーの高さを計算
			float clipSizeY = boundsGrid.size.y - Mathf.Abs(camViewEnd.y - camViewBegin.y);
			scrollBar.value = Mathf.Clamp01( (boundsGrid.max.y - camViewEnd.y ) / clipSizeY);

			//ClippingRegion更新 副作用として BoundCamera コライダー大きさ
			if(uiGridPanel) {
				// Only the clip centre follows the camera here; its size stays as Recalculation or
				// ChangeScrollArea left it.
				Vector4 vClipRegion = uiGridPanel.baseClipRegion;
				//カメラから見たグリッドパネルClipRegionを更新
				Vector3 camOffset = cam.transform.localPosition - uiGridPanel.transform.localPosition;
				vClipRegion.x = camOffset.x;
				vClipRegion.y = camOffset.y;
				uiGridPanel.baseClipRegion = vClipRegion;
			}
		}
	}

	//SrcllBarのOn/Off
	public void SetActive(bool active){
		if(scrollBar != null) {
			NGUITools.SetActive(scrollBar.gameObject, active);
		}
	}

	private void Start () {
	}

	private void Update () {
	}
}
