/*
 * Loads an asset bundle through LoadAssetBundle for a subclass that maps a handler name to a file
 * name, and decides when the bundle counts as ready. Load adds AssetBundle to the shared
 * hidden-loading list, stores the handler and starts the load. setParams stores the delivered
 * bundle and runs the base load handling. isLoaded also waits on the cache and decryption flags
 * that LoadAssetBundle sets. On error a dialog offers a retry or a return to the boot state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public abstract class ILoadAssetBundleUser : ILoadStreamUser
{
	protected abstract string getfilename(string name);
	#region call enable to LoadAssetBundle on ILoadStreamUser. isDecryption / isNoEncrypt is using default videw on ILoadStreamUser
	public bool isCacheLoader = false;
	public bool isCacheLoaded = false;
	public bool isDecryptionFinish = false;
	bool _isDecryption = false;
	/// <summary>
	/// Setting this flag, to either value, clears isCacheLoaded, so the bundle must be cached again
	/// before isLoaded can return true.
	/// </summary>
	public bool isDecryption {
		get{ return _isDecryption; }
		set{ 
			_isDecryption = value;
			isCacheLoaded = false;
		}
	}
	public bool isNoEncrypt {
		get{ return LoadAssetBundle.usingCreateFromType == LoadAssetBundle.CreateFrom.NoEncrypt; }
	}
	#endregion
	public AssetBundle data = null;
	/// <summary>
	/// Adds the AssetBundle type only if it is absent, so repeated loads never add duplicates.
	/// </summary>
	void setHiddenLoadingList(){
		if(!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(AssetBundle))){
			ILoadStreamingAssets.HiddenLoadingList.Add(typeof(AssetBundle));
		}
	}
	protected override bool isLoadingDialogView ()
	{
		return false;
	}
	public override void setParams<T> (T val)
	{
		// The as-cast leaves data null when val is not an AssetBundle.
		data = val as AssetBundle;
		base.setParams (val);
		base.OnLoad ();
	}
	public void Load(ABundleHundler hundler){
		setHiddenLoadingList();
		assetbundle = hundler;
		Load<AssetBundle, LoadAssetBundle>(getfilename(hundler.name));
	}
	public override void OnError (object message)
	{
		// The localized text is formatted with the result code and data status and split on
		// commas: parts 0 and 1 are the dialog content, 2 and 3 are the yes and no button labels.
		var m = getMessage (new object[]{response_container.result_code,response_container.data_status});
		DialogController.setActive(new []{m[0],m[1]}, new Dictionary<DialogController.selector, DialogController.Customize>{
			{DialogController.selector.yes, new DialogController.Customize{ 
					text=m[2],
					action=()=>{
						Action onHide = ()=>{
							// The retry waits 0.1 seconds after the dialog has hidden before
							// calling Reload.
							gameObject.AddComponent<Timer>().WaitForCallback(0.1f,()=>{
								Reload();
							});
						};
						DialogController.setActive(false,onHide);
					}
				}
			},
			{DialogController.selector.no, new DialogController.Customize{ 
					text=m[3],
					action=()=>{
						Action onHide = ()=>{
							// Choosing no moves the background frame to the boot state and drops
							// the shared QueboxCollection instance.
							BackGroundFrame.next_state = new LLState_BootFrame();
							Singleton<QueboxCollection>.ClearInstance();
							Debug.Log("QueboxCollection.ClearInstance");
						};
						DialogController.setActive(false,onHide);
					}
				}
			}});
		base.OnError (message);
	}
	string[] getMessage(object[] obj=null){
		return Messages.get(BackGroundFrame.getInstance().transform,"ILoadJsonUserNlib.getMessage", obj??new object[]{})
							.Split(new []{','});
	}
	public override bool isLoaded ()
	{		
		var is_loaded = _isLoaded;		

		// Example: base loaded and cache loaded, with isDecryption true, not NoEncrypt and
		// decryption unfinished, gives false until isDecryptionFinish is set.
		return	is_loaded && isCacheLoaded &&
				(!isDecryption || isNoEncrypt || isDecryptionFinish)
				&& error == null;
	}
}
