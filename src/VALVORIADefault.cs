/*
 * Prepares and finishes a prefab loaded for a UriElement. Ready stores the parent and element,
 * takes ActionClass from the loader settings' clone(), hands this decorator to it and runs the
 * pre-actions. Execute must follow Ready, because it reads that stored state: it names the prefab,
 * applies LPDNGUI, then parents and positions the prefab and runs the post-actions. Subclasses
 * hook in through preAction, PostAction, SetTransform and AddComponentList. The last two methods
 * are helpers for wiring NGUI button events and sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VALVORIADefault : ILoadPrefabsDecorator {
	public VALVORIADefault(){}
	public override ILoadPrefabsDecorator Ready(Transform _parent_transform, UriElement _element)
	{
		ActionClass = LoaderSetting.instance.ClassActioinsOfVALVORIA.clone();// 外部から処理を注入させることが可
		parent_transform = _parent_transform;
		element = _element;
		PreActionFixed();
		// Runs after setVALVORIA(), so overrides can already reach this decorator.
		preAction();
		return this;
	}
	public override ILoadPrefabsDecorator Execute(GameObject _newpref)
	{
		newpref		= _newpref;
		// ActionClass.OnLoad runs only when the element defines OnLoad, but setLLState runs either
		// way.
		if(element.OnLoad!=null){ActionClass.OnLoad();}
		ActionClass.setLLState();// OnLoad()からKeepした情報をsetする
		// A null prefab is only logged, so no naming, transform or post-actions happen.
		if( newpref == null ){	// resource.nameが間違っている場合など
		Debug.LogWarning("VALVORIA.Execute GameObject was Null\nassetbundle: {0}\nresource: {1}\nname: {2}\nfind: {3}\n",
			element.assetbundle,element.resource,element.name,element.find
			);
		}else if(LoadPrefabs.isInstiate(element)){
			// Explicit name wins; otherwise include_source_name "btn" with include_content_id 3
			// gives "btn@3". With neither, the prefab keeps its name.
			if(!string.IsNullOrEmpty(element.name)){
				newpref.name	= element.name;
			}else if(!string.IsNullOrEmpty(element.include_source_name)){
				newpref.name	= element.include_source_name +"@"+ element.include_content_id;
			}
			new LPDNGUI().Ready(parent_transform, element).Execute(newpref);
			SetTransform();
			AddComponentList();
			PostActionFixed();
			PostAction();
		}
		return this;
	}
	private void PreActionFixed(){
		ActionClass.setVALVORIA(this);
		ActionClass.PreAction();
	}
	private void PostActionFixed(){
		ActionClass.PostAction();
		// AutoComponent:属性を指定していなくても自動で追加してしまう
		LoaderAttatch.AutoComponent(newpref);
	}
	protected virtual void SetTransform(){
		// The prefab's own local values are captured before reparenting, because assigning
		// transform.parent keeps world placement and changes these local values.
		kp<Vector3,Vector3,Quaternion> infoSrc = new kp<Vector3,Vector3,Quaternion>(
		 newpref.transform.localScale,
		 newpref.transform.localPosition,
		 newpref.transform.localRotation
		 );
		// Parenting happens only without find, and only for non-sequence elements or attach
		// sequences.
		if(element.find==null){
			// parent配置
			if( !LoadPrefabs.isSequence(element) || ISequenceHundle.getSeq(element) == ISequenceHundle.act.attach ){
				newpref.transform.parent	= parent_transform;
			}
		}
		// Sequence-File専用の属性（単独使用されたものは除く
		if( ISequenceHundle.getSeq(element)!=ISequenceHundle.act.action ){
			// Scale適用
			newpref.transform.localScale	= element.scale.Equals(Vector3.one) ?
				infoSrc.localScale :	// prefab readFromSlot時の場合
				element.scale;			// 属性指定の場合
			// Shake sequences always restore the captured position, ignoring element.position.
			if( ISequenceHundle.getSeq(element)==ISequenceHundle.act.shake ){
				newpref.transform.localPosition	= infoSrc.localPosition;
			}else{
				newpref.transform.localPosition	= element.position.Equals(Vector3.zero) ?
					infoSrc.localPosition :	// prefab readFromSlot時の場合
					element.position;			// 属性指定の場合
			}
			// Rotation適用
			if(!element.rotation.Equals(Vector3.zero)) newpref.transform.Rotate(element.rotation);
			else newpref.transform.localRotation = infoSrc.localRotation;
		}
	}
	protected void AddComponentFixList(){
	}
	protected virtual void AddComponentList(){
		AddComponentFixList();
	}
	public virtual void preAction(){ // override可
	}
	public virtual void PostAction(){ // override可
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////////////
	public virtual void Attach_UIButtonMessage(GameObject obj, string message, string url, string trigger){
		Type compoType = LoadUri.getTypeAPEvent(parent_transform);	// UICamera.nextEventType になるはず
		MonoBehaviour compoBtn = obj.GetComponent(compoType.ToString()) as MonoBehaviour;
		// The component is looked up and added by type name, and it is added even when no event
		// ends up wired.
		if(compoBtn == null) compoBtn = obj.AddComponent(compoType.ToString()) as MonoBehaviour;
		if(message != null || url != null){
			// trigger選択
			Func<string> GetTrigger = ( () => trigger ?? "OnClick");
			Func<List<EventDelegate>> SetTriggerEvent = ( () =>{
				// EventDelegateの種類を決める
				UIEventTrigger compoUiEvTrigger = obj.GetComponent<UIEventTrigger>();
				if( compoUiEvTrigger == null ) compoUiEvTrigger = obj.AddComponent<UIEventTrigger>();
				List<EventDelegate> res;
				// Matching is case-sensitive: the null-trigger default "OnClick" matches no case
				// and reaches the default branch, which still picks onClick.
				switch( GetTrigger() )
				{
					case "onHoverOver"		: res = compoUiEvTrigger.onHoverOver;		break;
					case "onHoverOut"		: res = compoUiEvTrigger.onHoverOut;		break;
					case "onPress"			: res = compoUiEvTrigger.onPress;			break;
					case "onRelease"		: res = compoUiEvTrigger.onRelease;			break;
					case "onSelect"			: res = compoUiEvTrigger.onSelect;			break;
					case "onDeselect"		: res = compoUiEvTrigger.onDeselect;		break;
					case "onClick"			: res = compoUiEvTrigger.onClick;			break;
					case "onDoubleClick"	: res = compoUiEvTrigger.onDoubleClick;		break;
					default					: res = compoUiEvTrigger.onClick;			break;	// see: Holder.APEvent.methodName
				}
				Logger.SetLogEventTrigger(compoUiEvTrigger, obj.name);// for Dev
				return res;
			});
			Func<string> GetMessage = ( () =>{
				string res = message;
				// url overrides message: a Holder carrying the URL is added and the OpenURL method
				// name is used instead.
				if(url != null){// url指定による上書き
					Holder holder = obj.AddComponent<Holder>();
					var tmpDic = new Dictionary<Holder.Keys,object>();
					tmpDic.Add(Holder.Keys.OpenURL, url);
					holder.entries = tmpDic;
					res = AttachPrefabEvent_Base.methodname_OpenURL;
				}
				return res;
			});
			// The trigger list is resolved before the message, so UIEventTrigger is added before
			// any Holder.
			SetTriggerEvent().Add( new EventDelegate(compoBtn, GetMessage()) );
		}
	}
	// spriteNameだけのButtonに対してのみ使える
	protected void SetSprite(Transform root, String widgetName, String value) {
		// A null root or a missing child returns silently without changing anything.
		if( null == root ){
			return;
		}
		var widget = root.Find(widgetName);
		if( null == widget ){
			return;
		}

		var sprite = widget.GetComponent<UISprite>();
		if(sprite != null && !string.IsNullOrEmpty(value) ){
			sprite.spriteName = value.Trim();
			// Every UIButton tweening this sprite gets the same name for all four states, so state
			// changes do not swap the sprite back.
			foreach( var btn in root.GetComponentsInChildren<UIButton>() ){
				if( btn.tweenTarget == sprite.gameObject ){
					btn.disabledSprite	= sprite.spriteName;
					btn.hoverSprite		= sprite.spriteName;
					btn.pressedSprite	= sprite.spriteName;
					btn.normalSprite	= sprite.spriteName;
				}
			}
		}
	}
}
