/*
 * Drives a sound test screen: it downloads the BGM, SE and voice asset bundles and keeps the
 * AudioClips found in each. It plays a clip by name through AudioManager2, using the bundle name
 * and the optional BGM intro typed into sibling inputs. Each panel's Next/Prev buttons step a
 * per-category index through the loaded clip list and route the chosen name to the matching play
 * method. All state is static, so Initialize resets indices, loaded flags and clip lists for every
 * instance. Play requests are refused until that category's bundle has finished loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



internal class APEvent_SoundPlayer : AttachPrefabEvent_Base
{
	/// <summary>
	/// Indices start at -1 after Initialize, so the first Next selects clip 0.
	/// </summary>
	static int current_bgm;
	static int current_se;
	static int current_voice;

	enum category { bgm, se, voice }

	/// <summary>
	/// Categories whose bundle coroutine has finished; the play methods check this before
	/// requesting audio.
	/// </summary>
	static List<category> isLoaded = new List<category>();
	static public ILocationLoaderOnState prevScene { get; set; }

	UILabel ClipName => transform.parent.GetComponentInChildren<UILabel>();
	APEvent_SoundPlayer APEvent => transform.parent.GetComponentInChildren<APEvent_SoundPlayer>();
	string AssetBundleName => transform.parent.Find("AssetBundle").GetComponentInChildren<UIInput>().value.Trim();
	string BGMIntroName
	{
		get {
			var name = transform.parent.Find("BGMIntro").GetComponentInChildren<UIInput>().value.Trim();
			// A blank intro field yields null rather than an empty string.
			return string.IsNullOrEmpty(name) ? null : name;
		}
	}

	static Dictionary<category, List<AudioClip>> assets = new Dictionary<category, List<AudioClip>>();

	void Initialize()
	{
		current_bgm = -1;
		current_se = -1;
		current_voice = -1;
		isLoaded.Clear();
		assets.Clear();

		prevScene = new LLState_BootFrame();

		Action callback = () => {
			StartCoroutine(getClipFromAssetBundle(category.bgm, LoaderSetting.sound_asset_bgm));
			StartCoroutine(getClipFromAssetBundle(category.se, LoaderSetting.sound_asset_se));
			StartCoroutine(getClipFromAssetBundle(category.voice, LoaderSetting.sound_asset_voice));
		};
		// The three bundle coroutines start only once the asset bundle loader reports ready.
		IAssetBundleDL<AssetBundleLoading>
			.Ready(() => { callback(); Debug.Log(".finish"); }, null);

	}

	IEnumerator getClipFromAssetBundle(category categ, string bundle_name)
	{
		AssetBundleDLFromXML.LoadFromKeys(new[] { bundle_name }, () => { }, true);
		// Keeps yielding while the bundle's table is still null.
		var loop = new TryLoop()
		.setMethod( () => AssetBundleDLFromXML.instance.table(bundle_name) == null );
		while( loop.Next() ) yield return true;

		Debug.Log("loaded @{0}", bundle_name);

		isLoaded.Add(categ);

		// Keeps only objects whose exact type is AudioClip, replacing any earlier list for the
		// category.
		assets[categ] =
		AssetBundleDLFromXML.instance.table(bundle_name).LoadAll()
		.Where( c => c.GetType() == typeof(AudioClip) )
		.Select( c => c as AudioClip )
		.ToList();

		yield break;
	}

	//
	// load audios
	// -------
	void Event_Select_PrevScene()
	{
		BackGroundFrame.next_state = prevScene;
	}

	void Event_Load_FromInput_BGM(string namestring = null)
	{
		Debug.Log("read asset @{0}", namestring);
		if(!isLoaded.Contains(category.bgm))
		{
			Debug.LogWarning("not ready asset");
			return;
		}

		ClipName.text = namestring;
		Debug.Log("ClipName.text:{0}/BGMIntroName:{1}, null?{2}", ClipName.text, BGMIntroName, BGMIntroName == null);


		AudioManager2.Instance.ReqBGM( ClipName.text, true, BGMIntroName, AssetBundleName );
    }

	void Event_Load_FromInput_SE(string namestring=null)
	{
		Debug.Log("read asset @{0}", namestring);
		if(!isLoaded.Contains(category.se))
		{
			Debug.LogWarning("not ready asset");
			return;
		}

		ClipName.text = namestring;
		AudioManager2.Instance.ReqSE( ClipName.text, AssetBundleName );
    }

	void Event_Load_FromInput_VOICE(string namestring=null)
	{
		Debug.Log("read asset @{0}", namestring);
		if(!isLoaded.Contains(category.voice))
		{
			Debug.LogWarning("not ready asset");
			return;
		}

		ClipName.text = namestring;
		AudioManager2.Instance.ReqVoice( ClipName.text, AssetBundleName );
    }

	void Event_Load_FromInput_LoadAssetbundle()
	{
		// Takes the bundle name from the clip label text and stores the clips it finds under the
		// voice category.
		StartCoroutine(getClipFromAssetBundle(category.voice, ClipName.text));
	}



	void Event_Next()
	{
		switch (transform.parent.name)
		{
			case "BGM":
			{
				// If this category's bundle has not loaded yet, the dictionary lookup throws
				// KeyNotFoundException.
				var bgms = assets[category.bgm];
                // The index moves before the range check and stays moved on failure: with 3 clips
                // at index 2, Next makes it 3 and returns, and a later Prev brings it back to 2
                // and plays that clip.
                current_bgm++;
				if (!InnerRange(current_bgm, bgms.Count)) return;
				APEvent.Event_Load_FromInput_BGM(bgms[current_bgm].name);
				break;
			}
			case "SE":
			{
				var ses = assets[category.se];
                current_se++;
				if (!InnerRange(current_se, ses.Count)) return;
                APEvent.Event_Load_FromInput_SE(ses[current_se].name);
				break;
			}
			case "VOICE":
			{
				var voices = assets[category.voice];
                current_voice++;
				if (!InnerRange(current_voice, voices.Count)) return;
				APEvent.Event_Load_FromInput_VOICE(voices[current_voice].name);
				break;
			}
		}
	}

	void Event_Prev()
	{
		switch (transform.parent.name)
		{
			case "BGM":
			{
				var bgms = assets[category.bgm];
				current_bgm--;
				if (!InnerRange(current_bgm, bgms.Count)) return;
				APEvent.Event_Load_FromInput_BGM(bgms[current_bgm].name);
				break;
			}
			case "SE":
			{
				var ses = assets[category.se];
                current_se--;
				if (!InnerRange(current_se, ses.Count)) return;
                APEvent.Event_Load_FromInput_SE(ses[current_se].name);
				break;
			}
			case "VOICE":
			{
				var voices = assets[category.voice];
                current_voice--;
				if (!InnerRange(current_voice, voices.Count)) return;
                APEvent.Event_Load_FromInput_VOICE(voices[current_voice].name);
				break;
			}
		}
	}

	bool InnerRange(int current, int count)
	{
		// True only for 0 <= current < count; a count of 0 rejects every index.
		Debug.Log("event: {0}, {1}", current, current >= 0 && count > current);
		return current >= 0 && count > current;
	}
}
