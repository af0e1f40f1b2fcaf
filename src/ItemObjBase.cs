/*
 * Base MonoBehaviour for list items. Awake adds a 20 by 20 UIWidget, and Unity's lifecycle calls
 * are forwarded to the virtual awakeItem, startItem, updateItem and destroyItem hooks that
 * subclasses override.
 */
using UnityEngine;

public class ItemObjBase : MonoBehaviour
{
    public Vector3 widgetScale {
        set {
            if (_baseWidget != null) {
                // x and y become the width and height; z is ignored.
                _baseWidget.SetRect(0, 0, value.x, value.y);
            }
        }
    }

	protected Transform _transform;
	protected UIWidget _baseWidget;
	protected UIPanel _uiGridPanel;

    protected bool _baseVisible;
    public bool baseVisible{
        get { return _baseVisible; }
        set { _baseVisible = value; if (_baseWidget) _baseWidget.enabled = _baseVisible; }
    }

	public int IndexNo;

	public UIPanel uiGridPanel {
		get { return _uiGridPanel; }
		set { _uiGridPanel = value; }
	}
//関数をオーバーライドしてもらいComponentのようなことを目指したい
	new protected virtual void awakeItem() { }
	new protected virtual void startItem() { }
	new protected virtual void updateItem() { }
	new protected virtual void destroyItem() { }
	new protected virtual void SetVisible(bool visible) { }
	

	protected void SetChild(Transform child)
	{
		// Saves the child's local position, scale and rotation before reparenting and restores
		// them afterwards, so the child keeps the same local values under this item.
		if (_transform && child)
		{
			Vector3 localPos = child.localPosition;
			Vector3 localScale = child.localScale;
			Quaternion localRot = child.localRotation;
			child.parent = _transform;
			child.localPosition = localPos;
			child.localScale = localScale;
			child.localRotation = localRot;
		}
	}

	protected void UpdateVisible()
	{
	}
	



	void Awake()
	{
		_transform = transform;
		// The widget is added here, so widgetScale and baseVisible have no effect on it before
		// Awake runs.
		_baseWidget = gameObject.AddComponent<UIWidget>();
        _baseVisible = true;
        widgetScale = new Vector3( 20,20,1 );
		
		awakeItem();
	}
	
	void Start()
	{
		startItem();
	}

	void Update()
	{
		updateItem();
		UpdateVisible();
	}
	
	void OnDestroy()
	{
		destroyItem();
	}
}
