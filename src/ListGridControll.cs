/*
 * Builds and runs a scrollable list grid. InitGridObject finds the "DragRoot" and "ViewRoot"
 * children, takes the grid, its panel and the draggable camera from them, and adds a
 * ScrollBarControll that it hooks to scroll and reposition callbacks. Items are created by
 * AddItemBase under the grid and tracked in itemBases, which awakeControll must create first.
 * Moving the scroll bar moves the camera and shifts the panel's clip region to match, and each
 * update syncs the bar back to the panel and camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListGridControll : UIControllBase {
	// List Setting ----------
	protected UIGrid uiGrid = null;           // GridUI
	protected UIPanel uiGridPanel = null;     // GridのUIPanel
	protected GameObject gridGobj = null;     // GridUI のRootとして、DraggableCameraを持つ
	protected GameObject parentObject = null; // Item Root
	protected GameObject viewportGobj = null; // Viewportのrootとしてビュー操作を行う
	protected UIDraggableCamera draggableCamera;  // GridRootのUIDraggableCamera
	protected List<Camera> camraList;             // カメラ
	protected ScrollBarControll scrollBarCtrl;    // ビュー操作をスクロールバーと連動させる

	protected List<ItemObjBase> itemBases = null;   // 表示にObjectのリスト
	protected Vector3 ItemFrameSize;   // 解像度から変わる、Frame1つ分のサイズ
	// ------------------------

	/// gridのMax 列を参照する
	public int GridMaxPerLine {
		get {
			if( uiGrid ) {
				return uiGrid.maxPerLine;
			}
			return 0;
		}
	}

	/// 縦に一列のスクロールサイズの参照
	public int BaseScrollLine {
		get {
			if( uiGrid != null && uiGrid.cellHeight != 0 && uiGridPanel != null ) {
				// Counts whole rows that fit in the panel's view height, truncated. For example, a
				// view height of 400 and a cellHeight of 120 give 3. It falls back to 1 when the
				// grid or panel is missing or cellHeight is zero.
				return (int)(uiGridPanel.GetViewSize().y / uiGrid.cellHeight);
			}
			return 1;
		}
	}

	/// スクロールバーを表示させるか否かを指定する
	public void setScrollBar( int line ) {
		// When the rows fit without scrolling, the bar is hidden, and the camera's vertical drag
		// scale is zeroed so dragging does nothing. Any SpringPosition is also removed so it
		// cannot keep moving the camera.
		if( line < BaseScrollLine ) {
			if( scrollBarCtrl != null ) {
				scrollBarCtrl.SetActive( false );
			} 
			if( draggableCamera != null ) {
				draggableCamera.scale.y = 0;
				SpringPosition sp = draggableCamera.gameObject.GetComponent<SpringPosition>();
				if( sp ) {
					Object.Destroy( sp );
				}
			}
		} else {
			if( scrollBarCtrl != null && scrollBarCtrl.scrollBar != null ) {
				scrollBarCtrl.SetActive( true );
			}
			if( draggableCamera != null ) {
				draggableCamera.scale.y = 1;
			}

		}
	}

	// ---
	// Grid初期化
	// ---
	protected void InitGridObject() {
		Transform trans = findObject<Transform>( "DragRoot" );
		if( trans != null ) {
			gridGobj = trans.gameObject;
		}

		trans = findObject<Transform>( "ViewRoot" );
		if( trans != null ) {
			viewportGobj = trans.gameObject;
		}

		// Nothing below runs unless both roots were found, so the grid fields stay null otherwise.
		if( viewportGobj && gridGobj ) {
			uiGrid = gridGobj.GetComponentInChildren<UIGrid>();  // Gridの記録
			uiGridPanel = gridGobj.GetComponentInChildren<UIPanel>();  // gridの記録
			draggableCamera = gridGobj.GetComponentInChildren<UIDraggableCamera>();
			UIDragCamera uDrag = viewportGobj.GetComponentInChildren<UIDragCamera>();
			uDrag.draggableCamera = draggableCamera;  // draggableの情報を、UIDragCameraへ渡す


			// ビューをいじるビューボードをGridとGridパネルから取得 20140120
			scrollBarCtrl = this.gameObject.AddComponent<ScrollBarControll>();
			scrollBarCtrl.scrollBar = viewportGobj.GetComponentInChildren<UIScrollBar>();
			scrollBarCtrl.SetScrollCallBack( new EventDelegate.Callback(OnChangeScrollBar) );

			// サイズ計算
			uiGrid.onReposition = OnReposition;

			// パネルにクリッピングする
			if( uiGridPanel ) {
				uiGridPanel.clipping = UIDrawCall.Clipping.SoftClip;
			}

			// Removes any items already placed under the grid before the list is filled.
			ClearItemAll();

		}
	}

	// ---
	// アイテムBaseObjの追加
	// ---
	protected _T AddItemBase<_T>( int indexNo ) where _T: ItemObjBase {
		// Returns null until the camera's bounds root has at least one child, so callers must
		// handle null.
		if( draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0 ) {
			return null;
		}

		// The name is the index padded to four digits, so 7 becomes "0007" and names up to 9999
		// sort as strings in index order.
		GameObject grid = new GameObject( string.Format( "{0:0000}", indexNo ) );

		_T itemBase = grid.AddComponent<_T>();

		itemBase.IndexNo = indexNo;
		itemBase.widgetScale = ItemFrameSize;
		itemBase.uiGridPanel = uiGridPanel;

		SetParent( grid, uiGrid.gameObject );
		itemBases.Add( itemBase );

		return itemBase;
	}

	protected void ClearItemAll() {
		if( uiGrid == null || uiGrid.transform.childCount == 0 ) {
			return;
		}

		// Children are collected first and destroyed afterwards. Unity's Destroy is deferred, so
		// childCount still counts them during this frame. itemBases is not emptied here.
		List<GameObject> gobjs = new List<GameObject>();
		for( int i = 0; i < uiGrid.transform.childCount; i++ ) {
			gobjs.Add( uiGrid.transform.GetChild( i ).gameObject );
		}

		gobjs.ForEach( (obj) => {
				Destroy( obj );
				}
			     );
	}

	// ---
	// parentの指定
	// ---
	protected void SetParent( GameObject gobj, GameObject parent ) {
		if( parent && gobj ) {
			// Assigning transform.parent keeps the world pose and changes the local values. The
			// local position, scale and rotation are saved here and restored after the move.
			Vector3 localPosition = gobj.transform.localPosition;
			Vector3 localScale = gobj.transform.localScale;
			Quaternion localRot = gobj.transform.localRotation;

			gobj.transform.parent = parent.transform;   // Root親直属に変更する
			gobj.transform.localPosition = localPosition;
			gobj.transform.localScale = localScale;
			gobj.transform.localRotation = localRot;
		}
	}

	/// Gridの再編成実行 (リストに何か変更があった場合呼ぶ)
	protected void ReqGridReposition() {
		// UIGrid repositions later and then calls onReposition, which runs OnReposition and
		// recalculates the scroll size.
		uiGrid.repositionNow = true;
	}

	/// スクロールサイズなどを再計算する (ドロワーを開いたときなど)
	protected void Recalculation() {
		scrollBarCtrl.Recalculation( draggableCamera, ref uiGridPanel );
	}

	// ---
	// 再計算 Callback
	// ---
	void OnReposition() {
		scrollBarCtrl.Recalculation( draggableCamera, ref uiGridPanel );
	}

	// ---
	// スクロールバーを変更した時
	// ---
	void OnChangeScrollBar() {
		if( uiGrid && scrollBarCtrl ) {

			if( draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0 ) {
				return;
			}


			Camera cam = draggableCamera.camera;
			Vector3 camPos = scrollBarCtrl.UpdateScrollCamPos( ref cam );
			// panel のポジションの移動
			if( uiGridPanel ) {
				Vector4 rc = uiGridPanel.baseClipRegion;
				// The clip region's centre is set to the camera position relative to the panel, so
				// clipping follows the view. z and w, the region size, are kept.
				Vector3 pos = (camPos - uiGridPanel.transform.localPosition);
				rc.x = pos.x;
				rc.y = pos.y;

				uiGridPanel.baseClipRegion = rc;
			}

		}
	}

	// ---
	// Controllのオーバーライド
	// ---
	override protected void awakeControll() {
		// Creates the list that AddItemBase appends to.
		itemBases = new List<ItemObjBase>();
		camraList = new List<Camera>();
		camraList.AddRange( this.gameObject.GetComponentsInChildren<Camera>() );
	}

	override protected void startControll() {
	}

	override protected void updateControll() {
		if( scrollBarCtrl ) {
			// Runs every frame to keep the scroll bar in step with the panel and camera.
			scrollBarCtrl.UpdateScrollBar( uiGridPanel, draggableCamera );
		}
	}

	override protected void destroyControll() {
	}
}
