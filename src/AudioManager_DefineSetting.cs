/*
 * Holds the sound configuration as a singleton. It lists eleven common sound names, and five
 * tables keyed by the same five AudioManager2.eKind values: concurrent playback limit, asset
 * bundle name, coroutine name, base volume and user volume. Every field is a public instance
 * member, so callers reach it through the singleton instance. The dictionaries are mutable even
 * where their contents are fixed here.
 */
using UnityEngine;
using System.Collections.Generic;

// AudioManagerの初期値設定クラス
public class AudioManager_DefineSetting : Singleton<AudioManager_DefineSetting>
{
	/// <summary>
	/// This field is readonly and cannot be reassigned after construction, unlike the dictionary
	/// fields below, whose entries can still be changed at runtime.
	/// </summary>
	public readonly string assetBundleCmn = "UI_Preload";
	
	/// <summary>
	/// The keys are sound names: three pairs of title voices, one title BGM and four UI sound
	/// effects. Every value starts as string.Empty.
	/// </summary>
	public Dictionary<string, string> mCmnSoundList = new Dictionary<string, string>() 
	{
		{ "bit_voice_title", string.Empty },
		{ "bit_voice_title_b", string.Empty },
		{ "karasuma_voice_title", string.Empty },
		{ "karasuma_voice_title_b", string.Empty },
		{ "koro_voice_title", string.Empty },
		{ "koro_voice_title_b", string.Empty },
		{ "bgm_title_01", string.Empty },
		{ "se_decision", string.Empty },
		{ "se_Accept", string.Empty },
		{ "se_Cancel", string.Empty },
		{ "se_Click", string.Empty },
	};
	
	// 同時再生の上限数
	public  Dictionary<AudioManager2.eKind, int> 
		mAudioNumList = new Dictionary<AudioManager2.eKind, int>() 
	{
		{ AudioManager2.eKind.BGMIntro, 1 },
		{ AudioManager2.eKind.BGM, 1 },
		{ AudioManager2.eKind.SE, 8 },
		{ AudioManager2.eKind.SELoop, 4 },
		{ AudioManager2.eKind.Voice, 4 },
	};

	// アセットバンドル名
	public  Dictionary<AudioManager2.eKind, string> 
		mBundleNameList = new Dictionary<AudioManager2.eKind, string>()
	{
		{ AudioManager2.eKind.BGMIntro, LoaderSetting.sound_asset_bgm },
		{ AudioManager2.eKind.BGM, LoaderSetting.sound_asset_bgm },
		{ AudioManager2.eKind.SE, LoaderSetting.sound_asset_se },
		{ AudioManager2.eKind.SELoop, LoaderSetting.sound_asset_se },
		{ AudioManager2.eKind.Voice, LoaderSetting.sound_asset_voice },
	};

	// コルーチンの名前
	public  Dictionary<AudioManager2.eKind, string> 
		mCoroutineNameList = new Dictionary<AudioManager2.eKind, string>()
	{
		{ AudioManager2.eKind.BGMIntro, "PlayBGMIntro" },
		{ AudioManager2.eKind.BGM, "PlayBGM" },
		{ AudioManager2.eKind.SE, "PlaySE" },
		{ AudioManager2.eKind.SELoop, "PlaySELoop" },
		{ AudioManager2.eKind.Voice, "PlayVoice" },
	};

	// システム標準音量
	public  Dictionary<AudioManager2.eKind, float> 
		mBaseVolumeList = new Dictionary<AudioManager2.eKind, float>()
	{
		{ AudioManager2.eKind.BGMIntro, 0.25f },
		{ AudioManager2.eKind.BGM, 0.25f },
		{ AudioManager2.eKind.SE, 0.35f },
		{ AudioManager2.eKind.SELoop, 0.35f },
		{ AudioManager2.eKind.Voice, 1.0f },
	};
	// ユーザー定義音量
	public  Dictionary<AudioManager2.eKind, float> 
		mCustomVolumeList = new Dictionary<AudioManager2.eKind, float>()
	{
		{ AudioManager2.eKind.BGMIntro, 1.0f },
		{ AudioManager2.eKind.BGM, 1.0f },
		{ AudioManager2.eKind.SE, 1.0f },
		{ AudioManager2.eKind.SELoop, 1.0f },
		{ AudioManager2.eKind.Voice, 1.0f },
	};
}
