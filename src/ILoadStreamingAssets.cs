using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One transfer for a loader (ILoadStreamUser): connects through the WWWFactory, waits for the
/// reply, turns it into the data type with the subclass's ExecuteAction, and hands the result to
/// the loader (setParams, then OnLoad) or reports the failure to it (OnError).
/// </summary>
public abstract class ILoadStreamingAssets
{
	/// <summary>Data types whose loading does not show the loading indicator.</summary>
	public static List<Type> HiddenLoadingList = new List<Type>();
	public static bool develop = false;

	protected ILoadStreamInfo info;
	protected WWWFactory wwwFactoryCache;
	protected WWW wwwResult;
	protected Type delegeteType;

	public ILoadStreamingAssets setDelegete(Type t)
	{
		delegeteType = t;
		return this;
	}

	public ILoadStreamingAssets setFromInfo(ILoadStreamInfo _info)
	{
		info = _info;
		return this;
	}

	public IEnumerator Get<T>(WWWFactory factory) where T : class
	{
		wwwFactoryCache = factory;
		bool hidden = HiddenLoadingList.Contains(typeof(T));
		if (hidden) LoadBase.isLoadingHidden(true, this);
		else LoadBase.isLoading(true, this);

		Action<T> onResult = (T value) =>
		{
			info.From.setParams(value);
			info.From.OnLoad();
		};
		// In a release build the texts that live in bundles are read from there.
		TextAsset text = getTextAssetInBundle(factory);
		if (text != null)
		{
			try
			{
				ExecuteAction<T>(onResult, text.text);
			}
			catch (Exception e)
			{
				info.From.OnError(e);
			}
			finish(hidden);
			yield break;
		}

		yield return info.From.StartCoroutine(factory.Connect());

		if (factory.assetBundleCacheRequest != null)
		{
			// The bundle came from the local cache: no transfer was made.
			onResult(factory.assetBundleCacheRequest.assetBundle as T);
			finish(hidden);
			yield break;
		}
		wwwResult = factory.wwwResponse;
		if (wwwResult == null)
		{
			info.From.OnError("no response: " + factory.filename);
			finish(hidden);
			yield break;
		}
		while (!wwwResult.isDone)
		{
			yield return null;
		}
		if (develop) Debug.Log("ILoadStreamingAssets.Get {0} {1} {2}", typeof(T), wwwResult.url, wwwResult.error);
		if (!string.IsNullOrEmpty(wwwResult.error))
		{
			info.From.OnError(wwwResult.error);
		}
		else
		{
			try
			{
				ExecuteAction<T>(onResult, wwwResult);
			}
			catch (Exception e)
			{
				info.From.OnError(e);
			}
		}
		finish(hidden);
	}

	void finish(bool hidden)
	{
		if (hidden) LoadBase.isLoadingHidden(false, this);
		else LoadBase.isLoading(false, this);
	}

	TextAsset getTextAssetInBundle(WWWFactory factory)
	{
		if (!LoaderSetting_Method.IS_RELEASE_BUNDLE || !LoaderSetting.InAssetBundle.Contains(factory.streamtype) || AssetBundleDLFromXML.instance == null)
		{
			return null;
		}
		AssetBundle bundle = AssetBundleDLFromXML.instance.table(factory.assetbundlename);
		string name = System.IO.Path.GetFileNameWithoutExtension(factory.filename);
		return bundle != null ? bundle.Load(name, typeof(TextAsset)) as TextAsset : null;
	}

	/// <summary>Waits for a transfer and calls ok or err with it.</summary>
	public static IEnumerator Get(WWW www, Action<WWW> ok, Action<WWW> err)
	{
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			ok(www);
		}
		else
		{
			err(www);
		}
	}

	/// <summary>Turns a text (a release build's text asset) into the data type.</summary>
	protected virtual void ExecuteAction<T>(Action<T> callback, string str) where T : class
	{
	}
	protected abstract void ExecuteAction<T>(Action<T> callback, WWW www) where T : class;
}
