/*
 * Loads the BackGroundFrame location on Awake and, through Reboot, tears the loader down in timed
 * steps: after 0.5 s it clears the preloading and boot locations, unloads bundles and disables the
 * UI camera, then clears the queue, BackGroundFrame, cache and config before calling Awake again
 * 0.5 s later.
 */
using System;

using UnityEngine;

public class OnBoot : MonoBehaviour
{
	private System.Action<System.Action> callback;
	static readonly string bootmessage = string.Format("Awake of URIL v{0}\n  Powerd By Example Studio Co.,Ltd.", LoaderSetting.library_version);

	void Awake()
	{
		Debug.Log(bootmessage);
		LocationEntityBase<BackGroundFrame>.LoadLocation(() =>
		{
		});
	}

	public void Reboot(System.Action<System.Action> act)
	{

		Debug.LogWarning("********************* Reboot start *********************");
		callback = act;
		Invoke("step1", 0.5f);

	}
	private void step1()
	{
		Debug.LogWarning("step1");
		LocationEntityBase<AssetBundlePreLoading>.ClearLocation();
		LocationEntityBase<BootFrame>.ClearLocation();
		AssetBundleDLFromXML.UnloadAll(true, true, true);


		if (NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UINGUI")) != null)
		{
			NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UINGUI")).enabled = false;
		}


		Invoke("step2", 0.0f);

	}
	void step2()
	{
		Debug.LogWarning("step2");

		Singleton<QueboxCollection>.ClearInstance();
		LocationEntityBase<BackGroundFrame>.ClearLocation();

		ABundleHundler.caching_root_remove();
		AssetBundleDLFromXML.Reset();
		LoaderAttatch.Reset();



		System.Action reboot_entry = () =>
		{
			Invoke("Awake", 0.5f);
		};

		if (callback != null)
		{
			// The caller receives the restart action and decides when to run it; until it does,
			// nothing is reloaded.
			callback(reboot_entry);


		}
		else
		{
			reboot_entry();
		}
	}



}
