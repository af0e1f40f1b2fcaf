/*
 * Configures a freshly instantiated prefab with NGUI components, driven by the string fields of a
 * UriElement. Ready stores the parent transform and the element, and Execute then takes the new
 * GameObject and runs a fixed chain of Attach helpers; each helper acts only when its element
 * fields are set. Most helpers reuse a component found on the object or its children, or add one
 * to the root. postAction records the prefab's UIPanels in a shared static hash list when they
 * should be static, and UIPanelStatic acts only on panels in that list. UIPanelStaticRefresh
 * briefly clears static flags around a reposition callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LPDNGUI : ILoadPrefabsDecorator
{

    /// <summary>
    /// Must run before Execute, because every Attach helper reads element and parent_transform;
    /// returning this lets a caller chain Ready(...).Execute(obj).
    /// </summary>
    public override ILoadPrefabsDecorator Ready(Transform _parent_transform, UriElement _element)
    {
        parent_transform = _parent_transform;
        element = _element;

        preAction ();
        return this;
    }

    /// <summary>
    /// Helper order matters: Attach_UIButtonMessage may fill element.APEvent, and Attach_UICollider
    /// may add the Collider that Attach_UIPlaySound checks for its default click sound.
    /// </summary>
    public override ILoadPrefabsDecorator Execute(GameObject _newpref)
    {

        newpref = _newpref;

        Attach_UIButton ();
        Attach_UIButtonMessage ();
        Attach_UILabel ();
        Attach_UIAnchor ();
        Attach_UISprite ();
        Attach_UIGrid ();
        Attach_UILocalize ();
        Attach_UICollider ();
        Attach_UIPlaySound();

        postAction ();
        return this;
    }

    #region callback

    private void preAction()
    {

    }

    private void postAction()
    {
        // The element's string overrides the loader default; bool.Parse accepts only true or false
        // (case-insensitive) and throws on anything else.
        bool flag = (element.UIPanel_widgetsAreStatic != null) ? bool.Parse(element.UIPanel_widgetsAreStatic) : LoaderSetting.instance.NGUI_Default_WidgetAreStatic;
        if (flag) {
            // Every panel under the prefab is recorded by hash code, so later UIPanelStatic calls
            // on any ancestor object will recognise these panels.
            UIPanel[] panels = newpref.GetComponentsInChildren<UIPanel>();
            foreach (var p in panels){
                widgetsAreStaticList.Add (p.GetHashCode ());
            }
        }
        // When flag is false nothing was recorded above, so only panels already in the list from
        // earlier calls are set to non-static.
        UIPanelStatic (newpref, flag);

    }
    #endregion


    #region static methods

    /// <summary>
    /// Seconds waited between steps when refreshUIPanelStatic runs UIPanelStaticRefresh.
    /// </summary>
    private static float stack_actions_interval = 0.01f;
    /// <summary>
    /// Shared by all instances; UIPanelStatic changes a panel only if its hash code is in this
    /// list.
    /// </summary>
    private static List<int> widgetsAreStaticList = new List<int> ();

    /// <summary>
    /// A null target does nothing, and panels whose hash is not in widgetsAreStaticList keep their
    /// current flag.
    /// </summary>
    public static void UIPanelStatic(GameObject target, bool flag)
    {
        if (target != null) {
            UIPanel[] panels = target.GetComponentsInChildren<UIPanel>();
            foreach (var p in panels){
                if(widgetsAreStaticList.Contains(p.GetHashCode())){
                    p.widgetsAreStatic = flag;
                }
            }
        }
    }

    /// <summary>
    /// Coroutine: clears widgetsAreStatic on panels that had it, waits interval, runs
    /// repositionAction, waits again, then re-flags only the panels it changed. With interval 0.01
    /// the whole refresh spans about two short waits, so the reposition runs while those panels are
    /// non-static.
    /// </summary>
    public static IEnumerator UIPanelStaticRefresh(GameObject target, System.Action repositionAction, float interval)
    {
        var changeList = new Dictionary<int, bool>();
        if (target != null) {
            UIPanel[] panels = target.GetComponentsInChildren<UIPanel>();
            foreach (var p in panels){
                if(p.widgetsAreStatic){
                    p.widgetsAreStatic = false;
                    changeList.Add(p.GetHashCode(), true);
                }

            }
        }
        yield return new WaitForSeconds(interval);

        // A null repositionAction throws here, leaving the cleared panels non-static.
        repositionAction.Invoke ();

        yield return new WaitForSeconds(interval);
        // Checked again because the target may have been destroyed during the waits; Unity's
        // overloaded == makes a destroyed object compare equal to null.
        if (target != null) {
            UIPanel[] panels = target.GetComponentsInChildren<UIPanel>();
            foreach (var p in panels){
                if(changeList.ContainsKey(p.GetHashCode())){
                    p.widgetsAreStatic = true;
                }
                
            }
        }
    }

    /// <summary>
    /// The coroutine is hosted on the BackGroundFrame instance, because a static method has no
    /// MonoBehaviour of its own to start it.
    /// </summary>
    public static void refreshUIPanelStatic(GameObject target, System.Action repositionAction){
        ((BackGroundFrame)LocationEntityBase<BackGroundFrame>.getInstance()).StartCoroutine (UIPanelStaticRefresh (target, repositionAction, LPDNGUI.stack_actions_interval));
    }


    /// <summary>
    /// Invokes each action and then waits interval, including after the last one; an empty list
    /// ends at once.
    /// </summary>
    public static IEnumerator stackActions(List<Action> actions, float interval)
    {
        foreach (var a in actions) {
            a.Invoke ();
            yield return new WaitForSeconds(interval);
        }

        yield break;
    }

    /// <summary>
    /// 触发イベントを取得・追加する
    /// </summary>
    public static UIEventTrigger AddEventTrigger(GameObject btn_gobj, MonoBehaviour target, string methodName, string trigger="onClick")
    {
        //ボタンにUIEventTriggerがついていなかったら追加
        UIEventTrigger trigger_event = btn_gobj.GetComponent<UIEventTrigger> ();
        // An existing UIEventTrigger is reused, so repeated calls stack delegates on one
        // component.
        if (trigger_event == null) {
            trigger_event = btn_gobj.AddComponent<UIEventTrigger> ();
        }

        switch (trigger) {
            // A plain click is routed to UILongPressEvent.onClick rather than to
            // UIEventTrigger.onClick, although the UIEventTrigger is still ensured and returned.
            case "onClick":
            UILongPressEvent longPressEvent = btn_gobj.GetComponent<UILongPressEvent>();
            if(longPressEvent == null) {
                longPressEvent = btn_gobj.AddComponent<UILongPressEvent>();
            }
            longPressEvent.onClick.Add (new EventDelegate(target, methodName));
                break;
            case "onDoubleClick":
            trigger_event.onDoubleClick.Add (new EventDelegate(target, methodName));
                break;
            case "onHoverOver":
            trigger_event.onHoverOver.Add (new EventDelegate(target, methodName));
            break;
            case "onHoverOut":
            trigger_event.onHoverOut.Add (new EventDelegate(target, methodName));
            break;
            case "onPress":
            trigger_event.onPress.Add (new EventDelegate(target, methodName));
            break;
            case "onLongPress":
            UILongPressEvent longPressEvent1 = btn_gobj.GetComponent<UILongPressEvent>();
            if(longPressEvent1 == null) {
                longPressEvent1 = btn_gobj.AddComponent<UILongPressEvent>();
            }
            longPressEvent1.onLongPress.Add (new EventDelegate(target, methodName));
            break;
            case "onRelease":
            trigger_event.onRelease.Add (new EventDelegate(target, methodName));
            break;
            case "onSelect":
            trigger_event.onSelect.Add (new EventDelegate(target, methodName));
            break;
            case "onDeselect":
            trigger_event.onDeselect.Add (new EventDelegate(target, methodName));
            break;
        }
        // Runs for every trigger name; an unknown name adds no delegate but still ensures and logs
        // the UIEventTrigger.
        Logger.SetLogEventTrigger (trigger_event, btn_gobj.name);
        return trigger_event;

    }

    #endregion


    #region load components helper methods

    /// <summary>
    /// Applies to every UIButton in the hierarchy, not just the first one found.
    /// </summary>
    private void Attach_UIButton()
    {
        if (element.UIButton_isEnabled != null){
            var enabled = bool.Parse(element.UIButton_isEnabled);
            foreach(var it in newpref.GetComponentsInChildren<UIButton>()){
                if (!enabled) {
                    // Disabling copies disabledColor into defaultColor before isEnabled is set;
                    // enabling here does not restore the earlier defaultColor.
                    it.defaultColor = it.disabledColor;
                }
                it.isEnabled = enabled;
            }

        }

        if (element.UIImageButton_isEnabled != null){
            // Only the first UIImageButton found is configured; if there is none, one is added to
            // the root.
            var button = newpref.GetComponentInChildren<UIImageButton>();
            if(button == null){
                button = newpref.AddComponent<UIImageButton>();
            }
            button.isEnabled = bool.Parse(element.UIImageButton_isEnabled);
        }
    }

    private void Attach_UIButtonMessage()
    {
        // Any one of these fields needs a component whose type is named by APEvent, to act as the
        // target of the event delegates below.
        if (element.UIButtonMessage != null || element.APEvent != null || element.UIInput_methodName != null || element.UIPopupList_methodName != null || element.UIButtonMessage_OpenURL != null)
        {
            if(element.APEvent == null){
                // Written back into the element itself, so a reused element keeps this derived
                // type name.
                element.APEvent = LoadUri.getTypeAPEvent(parent_transform).ToString();
            }

            // Looked up by type name; if that type is not a MonoBehaviour, the as-cast yields
            // null.
            var monoT = newpref.GetComponent(element.APEvent) as MonoBehaviour;
            if(monoT == null){
                monoT = newpref.AddComponent(element.APEvent) as MonoBehaviour;
            }

            if(element.UIButtonMessage != null || element.UIButtonMessage_OpenURL != null){
                // A missing trigger becomes "OnClick" with a capital O, which matches no case
                // label (the match is case-sensitive). It therefore falls to default and uses
                // UILongPressEvent.onClick, unlike an explicit "onClick", which uses
                // UIEventTrigger.onClick.
                Func<string,string> getTrigger = (name) => { return name == null ? "OnClick" : name; };
                Func<List<EventDelegate>> getEvents = () =>
                {
                    UIEventTrigger trigger_event = newpref.GetComponent<UIEventTrigger> ();
                    if (trigger_event == null) {
                        trigger_event = newpref.AddComponent<UIEventTrigger> ();
                    }
                    List<EventDelegate> events;
                    switch(getTrigger(element.UIButtonMessage_Trigger) ){
                        case "onHoverOver" :
                            events = trigger_event.onHoverOver;
                            break;
                        case "onHoverOut":
                            events = trigger_event.onHoverOut;
                            break;
                        case "onPress":
                            events = trigger_event.onPress;
                            break;
                        case "onRelease":
                            events = trigger_event.onRelease;
                            break;
                        case "onSelect":
                            events = trigger_event.onSelect;
                            break;
                        case "onDeselect":
                            events = trigger_event.onDeselect;
                            break;
                        case "onClick":
                            events = trigger_event.onClick;
                            break;
                        case "onDoubleClick":
                            events = trigger_event.onDoubleClick;
                            break;
                        case "onLongPress":
                            UILongPressEvent longPressEvent = newpref.GetComponent<UILongPressEvent>();
                            if(longPressEvent == null) {
                                longPressEvent = newpref.AddComponent<UILongPressEvent>();
                            }
                            events = longPressEvent.onLongPress;
                            break;
                        default:
                            UILongPressEvent longPressEvent1 = newpref.GetComponent<UILongPressEvent>();
                            if(longPressEvent1 == null) {
                                longPressEvent1 = newpref.AddComponent<UILongPressEvent>();
                            }
                            events = longPressEvent1.onClick;
                            break;
                    }
                    Logger.SetLogEventTrigger (trigger_event, newpref.name);
                    return events;

                };


                // When an OpenURL is given, the method name is replaced and the URL is stored in a
                // Holder component. A new Holder is added on every call, even when one already
                // exists.
                Func<UriElement,string> getMethodName =  (el)=> { 
                        var methodName = el.UIButtonMessage;
                        if(element.UIButtonMessage_OpenURL != null){
                            var holder = newpref.AddComponent<Holder>();
                            holder.entries = new Dictionary<Holder.Keys, object>(){
                                {Holder.Keys.OpenURL, element.UIButtonMessage_OpenURL} };
                            methodName = AttachPrefabEvent_Base.methodname_OpenURL; 
                        }

                        return methodName;
                        
                };

                // One delegate is appended to whichever event list getEvents selected, targeting
                // the APEvent component.
                getEvents().Add(new EventDelegate(monoT, getMethodName(element)));
                
            }

			// UIInput is found in children or added to the root; its submit event calls the named
			// method on monoT.
			if (element.UIInput_methodName != null) {
				var uiinput = newpref.GetComponentInChildren<UIInput>();
				if(uiinput == null){
					uiinput = newpref.AddComponent<UIInput>();
				}
				uiinput.onSubmit.Add (new EventDelegate (){target = monoT, methodName = element.UIInput_methodName});
				
			}

            // UIPopupList changes are wired the same way, with the named method on monoT as the
            // handler.
            if (element.UIPopupList_methodName != null) {
                var slider = newpref.GetComponentInChildren<UIPopupList>();
                if(slider == null){
                    slider = newpref.AddComponent<UIPopupList>();
                }
                slider.onChange.Add (new EventDelegate (){target = monoT, methodName = element.UIPopupList_methodName});
                
            }


        }
    }

    private void Attach_UILabel()
    {
        // Only the first UILabel found is changed; int.Parse throws if the font size is not an
        // integer.
        if (element.UILabel != null || element.UILabel_fontSize != null)
        {
            var label = newpref.GetComponentInChildren<UILabel>();
            if(label == null){
                label = newpref.AddComponent<UILabel>();
            }
            if(element.UILabel != null){
                label.text = element.UILabel;
            }
            if(element.UILabel_fontSize != null){
                label.fontSize = int.Parse(element.UILabel_fontSize);
            }
        }

    }

    private void Attach_UIAnchor()
    {

        // Vector3.zero counts as "unset", so a zero offset can never be requested explicitly.
        if (element.UIAnchor != null || element.UIAnchor_relativeOffset != Vector3.zero
		    || element.UIAnchorOffset != Vector3.zero || element.UIAnchor_RunOnlyOnce != null || element.UIAnchor_uiCamera != null
		    || element.UIAnchor_PanelContainer != null) {
			// Each call fetches or adds the UIAnchor on the root object only, not on children.
			Func<UIAnchor> anchor = () => {

				var uianchor = newpref.GetComponent<UIAnchor>();
				if(uianchor == null){
					uianchor = newpref.AddComponent<UIAnchor>();
				}
				return uianchor;
			};

            Func<string,UIAnchor.Side> getside =  (name)=> { 
                    // A null side name falls back to Center.
                    UIAnchor.Side side = MyRefretion.parseEnum<UIAnchor.Side>(name == null ? UIAnchor.Side.Center.ToString() : name);
                    return side;
            };

			anchor().side = getside (element.UIAnchor);
            if (element.UIAnchor_relativeOffset != Vector3.zero) {
				// The cast to Vector2 drops the z component.
				anchor().relativeOffset = (Vector2)element.UIAnchor_relativeOffset;
            }

            if (element.UIAnchorOffset != Vector3.zero) {
				anchor().pixelOffset = (Vector2)element.UIAnchorOffset;
            }

            if (element.UIAnchor_RunOnlyOnce != null)
            {
				anchor().runOnlyOnce = bool.Parse(element.UIAnchor_RunOnlyOnce);
				anchor().enabled = true;
            }

            if (element.UIAnchor_PanelContainer != null)
            {
				// The container is cleared whenever this field is non-null, whatever its value.
				anchor().container = null;
			}


            if (element.UIAnchor_uiCamera != null)
            {
                // A name that GameObject.Find cannot resolve leaves uiCamera unchanged, so the
                // layer fallback below may fill it.
                var findgobj = GameObject.Find(element.UIAnchor_uiCamera);
                if (findgobj != null)
                {
					anchor().uiCamera = findgobj.GetComponentInChildren<Camera>();
                }
            }else{
				// Without a named camera, the nearest camera found by walking up from the parent
				// transform is used.
				anchor().uiCamera = _parentCamera(parent_transform);
			}
        }

		// Runs even when no anchor fields are set: any root UIAnchor with neither a camera nor a
		// container gets the camera that renders its layer.
		var anchor1 = newpref.GetComponent<UIAnchor>();
		if(anchor1 != null && anchor1.uiCamera == null && anchor1.container == null){
			anchor1.uiCamera = NGUITools.FindCameraForLayer(newpref.layer);
		}

    }

    private void Attach_UISprite()
    {
		Func<UIPanel> getUIPanel = () => {
			return newpref.GetComponentInChildren<UIPanel>();
		};

		// If a UIPanel exists, only the depth is applied to it; color, pivot and dimensions are
		// ignored for the whole prefab.
		if (getUIPanel() != null) {
			if (element.UIWidget_Depth != null) {
				// The depth offset is additive: a panel at depth 3 with "2" ends at depth 5.
				getUIPanel().depth += int.Parse (element.UIWidget_Depth);
			}
		} else {

			Func<UIWidget[]> widgets = () => {
				return newpref.GetComponentsInChildren<UIWidget> ();
			};

			// Every widget in the hierarchy receives the same color, depth offset, pivot and size.
			foreach (var widget in widgets()) {

				if (element.UISprite_Color != null) {
					widget.color = ILoadJsonsUserConverter.ParseColor (element.UISprite_Color);
				}

				if (element.UIWidget_Depth != null) {
					widget.depth += int.Parse (element.UIWidget_Depth);
				}

				if (element.UIWidget_Pivot != null) {
					widget.pivot = MyRefretion.parseEnum<UIWidget.Pivot> (element.UIWidget_Pivot);
				}

				if (element.UIWidget_Dimentions != null) {
					// x becomes the width and y the height, truncated: (120.7, 40, 0) gives 120 by
					// 40, and z is ignored.
					var size = ILoadJsonsUserConverter.ParseVector3 (element.UIWidget_Dimentions);
					widget.width = (int)size.x;
					widget.height = (int)size.y;
				}
			}
		}

			

    }

    private void Attach_UIGrid()
    {
        // The first call may add a UIGrid to the root; later calls find that same grid again.
        Func<UIGrid> getGrid =  ()=> { 
            
            var grid = newpref.GetComponentInChildren<UIGrid>();
            if(grid == null){
                grid = newpref.AddComponent<UIGrid>();
            }
            return grid; };
            
        Func<string,UIGrid.Arrangement> getArrangement =  (name)=> { 
            UIGrid.Arrangement grid_arrangement = MyRefretion.parseEnum<UIGrid.Arrangement>(name);
            return grid_arrangement; };

        if (element.UIGrid_Arrangement != null) {
            getGrid().arrangement = getArrangement(element.UIGrid_Arrangement);
        }
            
        if(element.UIGrid_Cell != null){
            // The vector packs three settings: (100, 50, 4) gives 100 by 50 cells with four per
            // line.
            var val = MyRefretion.convertVector3(element.UIGrid_Cell);
            getGrid().cellWidth = val.x;
            getGrid().cellHeight = val.y;
			getGrid().maxPerLine = (int)val.z;
        }
    }
        
    private void Attach_UILocalize()
    {
        if (element.UILocalize != null)
        {
            // Only the first UILocalize found receives the key.
            var localize = newpref.GetComponentInChildren<UILocalize>();
            if(localize == null){
                localize = newpref.AddComponent<UILocalize>();
            }
            localize.key = element.UILocalize;
        }
    }

    private void Attach_UICollider()
    {
        if (element.UIBoxCollider != null)
        {
            var collider = newpref.GetComponentInChildren<BoxCollider>();
            if(collider == null){
                collider = newpref.AddComponent<BoxCollider>();
            }
            // Only the size is replaced; the collider's center is left as it was.
            collider.size = MyRefretion.convertVector3(element.UIBoxCollider);
        }
    }

    private void Attach_UIPlaySound()
    {

		// Without an audio manager, no sounds are attached at all, including the default click
		// sound.
		if (AudioManager2.Instance == null) {
			return;
		}
        if (element.UIPlaySound != null)
        {
            var player = newpref.GetComponentInChildren<UIPlaySound>();
            if(player == null){
                player = newpref.AddComponent<UIPlaySound>();
            }
			// A null or empty bundle name falls back to the shared sound-effect bundle.
			var assetbundlename = string.IsNullOrEmpty (element.UIPlaySound_assetbundle)? LoaderSetting.sound_asset_se : element.UIPlaySound_assetbundle;
            player.audioClip = new FactoryAssetFromAssetBundle<AudioClip>().load(assetbundlename, element.UIPlaySound);
            SystemBase<AudioManager2>.Instance.AddAudio (AudioManager2.eKind.SE, player);

        }else
		if (element.UIButtonMessage != null && newpref.GetComponent<Collider>() != null) {
			var assetbundlename = LoaderSetting.sound_asset_preload;
			if(AssetBundleDLFromXML.instance.table(assetbundlename) != null){
				var player = newpref.GetComponentInChildren<UIPlaySound>();
				if(player == null){
					player = newpref.AddComponent<UIPlaySound>();
				}
				player.audioClip = new FactoryAssetFromAssetBundle<AudioClip>().load(assetbundlename, LoaderSetting.sound_asset_se_defaultclip);
				SystemBase<AudioManager2>.Instance.AddAudio (AudioManager2.eKind.SE, player);
			}
		}
    }

    #endregion

    #region fiind camera recursively
    /// <summary>
    /// Searches the whole subtree of t, then repeats from each parent in turn, so sibling branches
    /// are searched too; returns null if no camera is found up to the root.
    /// </summary>
    private Camera _parentCamera(Transform t){
        Camera c = t.GetComponentInChildren<Camera> ();
        if (c == null && t.parent != null) {
            return _parentCamera (t.parent);
        }
        return c;
    }
    #endregion

}
