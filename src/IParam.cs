/*
 * Models a gauge-style parameter with a current value, a temporary value and a maximum, and
 * mirrors them onto two sliders and a name label. Each property setter clamps its input according
 * to the check flags and then calls View, which shows each value as a fraction of the maximum.
 * Sync first copies state in from the origin supplier and then pushes it out to the child
 * supplier. It writes the backing fields directly, so the copied values are neither re-clamped nor
 * redrawn one at a time. Floating labels are kept per style name and destroyed in OnDestroy.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public abstract class IParam {
	protected IParam() { }
	public bool CountDownType = false;
	public bool MinCheck = false;
	public bool MaxCheck = false;

	private float _TmpValue;
	public float TmpValue {
		get { return _TmpValue; }
		set {
			_TmpValue = value;
			// MinCheck clamps at zero, not at a stored minimum, and MaxCheck clamps to MaxValue.
			// For example, with MaxValue 100, setting 120 stores 100, and setting -5 stores 0 when
			// MinCheck is on.
			_TmpValue = MinCheck && _TmpValue < 0 ? 0 : _TmpValue;
			_TmpValue = MaxCheck && _TmpValue > MaxValue ? MaxValue : _TmpValue;
			View ();
		}
	}

	private float _Value;
	public float Value {
		get { return _Value; }
		set { 
			_Value = value;
			_Value = MinCheck && _Value < 0 ? 0 : _Value;
			_Value = MaxCheck && _Value > MaxValue ? MaxValue : _Value;
			View ();
		}
	}
	
	private float _MaxValue;
	public float MaxValue {
		get { return _MaxValue; }
		set {
			// Lowering the maximum does not re-clamp Value or TmpValue, so they can stay above it
			// until they are next assigned.
			_MaxValue = MinCheck && value < 0 ? 0 : value;
			View ();
		}
	}

	protected virtual float viewMaxValue() {
		return MaxValue;
	}
	protected virtual float viewValue() {
		// Countdown mode shows what remains, so with MaxValue 100 and Value 30 the slider shows
		// 70.
		return CountDownType ? MaxValue - Value : Value;
	}
	protected virtual float viewTmpValue() {
		return CountDownType ? MaxValue - TmpValue : TmpValue;
	}
	
	public GameObject ownerObject { get; set;}
	public GameObject labelObject { get; set;}
	public GameObject tmpviewObject { get; set;}
	public GameObject viewObject { get; set;}

	public System.Func<IParam> syncOriginObject { get; set;}
	public System.Func<IParam> syncChildrenObject { get; set;}
	

	protected void syncFromOrigin() {
		// The supplier is invoked once for this null test and again to fetch the target.
		if(syncOriginObject != null && syncOriginObject() != null) {
			var target = syncOriginObject();
			if(target.ownerObject != null) {
				ownerObject = target.ownerObject;
			}
			CountDownType = target.CountDownType;
			MaxCheck = target.MaxCheck;
			MinCheck 	 = target.MinCheck;
			_MaxValue = target.MaxValue;
			_Value = target.Value;
			// The temporary value takes the origin's Value, not its TmpValue, so the sub-slider
			// lines up with the main one after a sync.
			_TmpValue = target.Value;
			View();
		}
	}

	protected void syncToChildren() {
		if(syncChildrenObject != null && syncChildrenObject() != null) {
			var target = syncChildrenObject();

			if(ownerObject!= null) {
				target.ownerObject = ownerObject;
			}
			target.CountDownType = CountDownType;
			target.MaxCheck = MaxCheck;
			target.MinCheck 	 = MinCheck;
			target._MaxValue = MaxValue;
			target._Value = Value;
			target._TmpValue = Value;
			target.View();
				}
				}

	public virtual void Sync() {
		syncFromOrigin();
		syncToChildren();
	}

	private UISlider _mainslider;
	protected UISlider mainslider {
		get { 
			// The slider is looked up once and cached, so assigning a different viewObject later
			// does not replace it.
			if(viewObject != null && _mainslider == null) {
				_mainslider = viewObject.GetTemp<UISlider>();
			}
			return _mainslider;
		}
	}
	
	private UISlider _subslider;
	protected UISlider subslider {
		get { 
			if(tmpviewObject != null && _subslider == null) {
				_subslider = tmpviewObject.GetTemp<UISlider>();
			}
			return _subslider; 
		}
	}
	
	private UILabel _viewlabel;
	protected UILabel viewlabel {
		get { 
			if(labelObject != null && _viewlabel == null) {
				_viewlabel = labelObject.GetTemp<UILabel>();
			}
			return _viewlabel; 
		}
	}

	public virtual void View() {
		if(mainslider != null) {
			// A maximum of zero or less shows an empty slider instead of dividing by it.
			mainslider.value = viewMaxValue () > 0 ? viewValue() / viewMaxValue() : 0;
		}
		if(subslider != null) {
			subslider.value = viewMaxValue() > 0 ? viewTmpValue() / viewMaxValue() : 0;
		}
		ViewLabel();
	}
	
	public virtual void Hidden() {
	}
	
	public virtual void ViewLabel() {
		if(viewlabel != null) {
			viewlabel.text = ownerObject != null ? ownerObject.name : " ";
		}
	}
	
	public IParam Clone() {
		// The copy is shallow, so the clone shares the label dictionary, the GameObjects and the
		// sync delegates with the original.
		return base.MemberwiseClone() as IParam;
	}
	
	public int Percent() {
		// The cast truncates, so 2 out of 3 gives 66.
		return (int)((MaxValue > 0 ? Value/MaxValue : 0) * 100);
	}

	protected Dictionary<string, Labeling> labelingObjects = new Dictionary<string, Labeling>();
	public virtual void OnDestroy() {
		// The lambda always returns true, so All visits every entry and destroys each label.
		labelingObjects.All(c => {
			Object.Destroy (c.Value.gameObject);
			return true;
		});
		labelingObjects = new Dictionary<string, Labeling>();
	}
	
	public virtual void ViewLabeling(string sendvalue, string stylename, GameObject owner) {
		// Any label already shown for this style is destroyed first, so each style keeps at most
		// one label.
		HiddenLabel (stylename);
		labelingObjects[stylename] = Labeling.View<string> (owner, sendvalue, stylename);
	}

	public virtual void ViewLabeling(string sendvalue, string stylename) {
		ViewLabeling (sendvalue, stylename, ownerObject);
	}
	
	public virtual void HiddenLabel(string stylename) {
		if(labelingObjects.ContainsKey (stylename) && isViewing (stylename)) {
			Object.Destroy (labelingObjects[stylename].gameObject);
			labelingObjects.Remove(stylename);
		}
	}
	
	public virtual bool isViewing(string stylename) {
		return labelingObjects.ContainsKey (stylename);
	}
	
	public T setMaxCheck<T>(bool check) where T : class {
		MaxCheck = check;
		View();
		// The result is null when this object is not a T.
		return this as T;
	}
	public T setMinCheck<T>(bool check) where T : class {
		MinCheck = check;
		View();
		return this as T;
	}
	public T setCountDownType<T>(bool check) where T : class {
		CountDownType = check;
		View();
		return this as T;
	}
}
