/*
 * Applies the settings of one loaded element (VALVORIA.element) to its newly created object
 * (VALVORIA.newpref) and chooses the loader's next state. setLLState fills a state slot on
 * BackGroundFrame. OnLoad sends a message to the parent transform. PostAction goes through
 * components, renderer, camera, tag, layer, activity, animation, audio and messaging, and ends by
 * destroying the object if that is requested. Both message paths carry a
 * VALVORIASendMessageTelegram with the object, the element and a string parameter.
 */
using UnityEngine;
using System;

public class ActionsOfVALVORIADefault
	:IActionsOfVALVORIA
{
	/// <summary>
	/// Splits "TypeName, arg" on commas: the first piece is the type name and the optional second
	/// piece is a single string constructor argument; any later pieces are ignored. For example
	/// "Foo, bar" creates Foo with ("bar"), and "Foo" creates it with no arguments.
	/// </summary>
	private T ActivateClasses<T>(string state_request_source) where T :class
	{
		string[] tmp_text = state_request_source.Split (',');
		
		return MyRefretion.createInstance<T> (
			tmp_text[0].Trim(),
			tmp_text.Length > 1 ? 
			new object[]{tmp_text[1].Trim()} 
			: new object[]{} );
    }

	public 
	override void setLLState ()
	{
		UriElement element = VALVORIA.element;
			
		// Only one state is set: next_state wins over additive_state, which wins over
		// additive_sequence.
		if (element.next_state != null) {
			BackGroundFrame.next_state = 
				ActivateClasses<ILocationLoaderOnState> ( element.next_state );
		} else {
			
			if (element.additive_state != null) {
				BackGroundFrame.additive_state = ActivateClasses<ILocationLoaderOnState> ( element.additive_state );
			} else {
				
				if (element.additive_sequence != null) {
					// The sequence text must be an integer, because int.Parse throws otherwise;
					// the value is boxed to object for the constructor.
					BackGroundFrame.additive_state = new LLState_VSequence
					((object)int.Parse(element.additive_sequence.Trim()));
				}
			}
		}
    }

	public 
	override void OnLoad ()
	{
		var element = VALVORIA.element;
		if (element.OnLoad != null) {

			var data = new VALVORIASendMessageTelegram{
				gameObject = VALVORIA.newpref,
				element = element,
				Parameter = element.SendMessage_Parameter,
			};
		
			// With no option text the message requires a receiver; otherwise the text is parsed as
			// an enum name.
			var option = element.SendMessage_Options != null ?
				MyRefretion.parseEnum<SendMessageOptions>(element.SendMessage_Options) :
				SendMessageOptions.RequireReceiver
				;

			// This message goes to the parent transform, not to the new object as in PostAction.
			VALVORIA.parent_transform.SendMessage (element.OnLoad, data , option);
		}
	}

	public 
	override void PreAction ()
	{
	}

	public 
	override void PostAction ()
	{
		var element = VALVORIA.element;
		var newpref = VALVORIA.newpref;

		if (element.Component != null) {
			// Names are comma separated and added by type name only if the object lacks them, so
			// repeated names don't add duplicates.
			var names = element.Component.Split(',');
			foreach (var name in names) {
				var n = name.Trim();
				var component = newpref.GetComponent(n);
				if(component == null) {
					component = newpref.AddComponent(n);
				}
			}
		}
		
		if (element.color != null) {
			var tmp_mono = newpref.GetComponentInChildren<Renderer> ();
			if (tmp_mono != null) {
				tmp_mono.material.color = ILoadJsonsUserConverter.ParseColor(element.color);
			}
		}
		
		if (element.material != null) {
			var tmp_mono = newpref.GetComponentInChildren<Renderer> ();
			if (tmp_mono != null) {
				tmp_mono.material = Resources.Load (element.material) as Material;
			}
		}
		
		// Zero means unset for Depth and CameraSize, so a depth of exactly 0 can't be applied this
		// way.
		if (element.Depth != 0f) {
			var tmp_camera = newpref.GetComponentInChildren<Camera> ();
			if(tmp_camera != null){ 
				tmp_camera.depth = element.Depth;
			}
		}
		
		// CameraSize sets the orthographic size on orthographic cameras and the field of view on
		// perspective ones.
		if(element.CameraSize != 0f){
			var tmp_camera = newpref.GetComponentInChildren<Camera> ();
			if(tmp_camera != null && tmp_camera.orthographic){ 
				tmp_camera.orthographicSize = element.CameraSize;
			}else if(tmp_camera != null && !tmp_camera.orthographic){ 
				tmp_camera.fieldOfView = element.CameraSize;
			}
		}

		if (element.Tag != null) {
			newpref.tag = element.Tag;
		}
		
		if (element.Layer != null) {
			newpref.layer = LayerMask.NameToLayer(element.Layer);
		}
		
		if (element.SetActive != null) {
			// Only the exact text "true" activates; any other text, such as "True", deactivates.
			newpref.SetActive(element.SetActive == "true");
		}
		
		if (element.Animation != null) {
			// "false" stops, "true" plays the default clip, and any other text is played as a clip
			// name.
			if (element.Animation == "false") {
				newpref.GetComponentInChildren<Animation> ().Stop ();
			} else if (element.Animation != "true") {
				newpref.GetComponentInChildren<Animation> ().Play (element.Animation);
			} else {
				newpref.GetComponentInChildren<Animation> ().Play ();
			}
		}
		
		if (element.Animator != null) {
			// "true" passes null; any other text is passed as the state name.
			newpref.GetComponentInChildren<Animator> ().Play(
				element.Animator == "true" ? null : element.Animator);
		}
		
		if (element.AudioSource != null) {
			// A new AudioSource is added each time, even if one already exists.
			var tmp_audioSource = newpref.AddComponent<AudioSource> ();

			if(element.assetbundle != null){
				var factory = new FactoryAssetFromAssetBundle<AudioClip>();
				tmp_audioSource.clip = factory.load( element.assetbundle , element.AudioSource );
			}else{
				tmp_audioSource.clip = 
				FactoryPrefab.Load<AudioClip> (VALVORIA.loadprefab.basedirectory + element.AudioSource);	
			}
			// Channel settings come from MyConfigure and are applied first, so an explicit
			// AudioSource_loop below overrides the channel's loop.
			if(element.AudioSource_channel != null) {
				var channel = MyRefretion.parseEnum< AudioSetting.Channel > ( element.AudioSource_channel );
				var setting = MyConfigure.Audios[ channel ];
		
				tmp_audioSource.volume = setting.volume;
				tmp_audioSource.loop = setting.loop;
				tmp_audioSource.priority = setting.priority;
			}
			if(element.AudioSource_loop != null) {
				tmp_audioSource.loop = bool.Parse(element.AudioSource_loop);
			}
		}
		
		if (element.SendMessage != null || element.BroadcastMessage != null) {
			// The target is chosen in order: a nonzero parent count walks up from the new object,
			// then a named object is found by GameObject.Find, then the new object itself.
			var target_gameObject = element.SendMessage_Target_Parent != 0 ? 
				LoadUri.getParent (element.SendMessage_Target_Parent, newpref.transform).gameObject : 
				element.SendMessage_Target != null ? GameObject.Find (element.SendMessage_Target) : newpref;
	
			var data = new VALVORIASendMessageTelegram{
				gameObject = newpref,
				element = element,
				Parameter = element.SendMessage_Parameter,
				};
		
			var option = element.SendMessage_Options != null ?
				MyRefretion.parseEnum<SendMessageOptions>(element.SendMessage_Options) :
				SendMessageOptions.RequireReceiver
				;
			try{
				// If both names are set, only BroadcastMessage is used.
				if(element.BroadcastMessage != null){
					target_gameObject.BroadcastMessage 
						(element.BroadcastMessage, data , option);
				}else if(element.SendMessage != null){
					target_gameObject.SendMessage 
						(element.SendMessage, data , option);
				}
			}catch(Exception e){
				Debug.LogWarning("missing of SendMessage target !  \ntarget : {0} \nfrom : {1} \nparent: {2} \nmessage: {3}",
				                 target_gameObject != null ?LoadUri.getUriName(target_gameObject.transform):"empty",
				                 newpref,VALVORIA.parent_transform,e);
			}
		}
		
		// Destruction comes last, after every setting and message above.
		if(element.Destroy){
			GameObject.Destroy(newpref);
		}
    }
}

[System.Serializable]
public class VALVORIASendMessageTelegram{
	public GameObject gameObject;
	public UriElement element;
	public string	Parameter;
}

/// <summary>
/// Per-channel audio defaults: full volume, no loop and priority 64.
/// </summary>
public class AudioSetting{
	public
	enum Channel{
		BGM,SE,JINGLE,VOICE,
	}

	public bool loop ;
	public float volume = 1f ;
	public int priority = 64 ;
}
