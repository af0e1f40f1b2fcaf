/*
 * Plays and stops game audio on five channels (BGM intro, BGM, one-shot SE, looping SE, voice),
 * using a pool of AudioSources that Awake builds on this object. The public Req* calls start a
 * play coroutine by its string name, so Stop can cancel a request that is still loading by calling
 * StopCoroutine with the same name before it fades the channel's sources. Each play coroutine
 * loads a clip from an asset bundle, waits until the clip is ready, then takes the channel's next
 * pooled source in round-robin order. Every frame, Update sets each source's volume to base times
 * custom volume, except for sources that a running fade has flagged.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SystemBase<AudioManager> {
    /// <summary>
    /// Playback channels; each one has its own source count, bundle, coroutine name and volumes in
    /// the tables below.
    /// </summary>
    public enum eKind
    {
        BGMIntro,
        BGM,
        SE,
        SELoop,
        Voice,
    };

    /// <summary>
    /// Option-menu groups: BGM covers BGMIntro and BGM, and SE covers SE and SELoop.
    /// </summary>
    public enum eOptionKind
    {
        BGM,
        SE,
        Voice,
    };

    /// <summary>
    /// Arguments for the play coroutines; only PlayBGMIntro reads res_intro, and only PlayVoice
    /// reads assetbundle.
    /// </summary>
    private class PlayParam
    {
        public string res_intro;
        public string res_name;
        public bool isLoop;
        public string assetbundle;
    }

    /// <summary>
    /// Pool for one channel; mCurrentIdx is the slot handed out last, and GetNextAudioObject
    /// advances it before use.
    /// </summary>
    private class AudioList
    {
        public int mCurrentIdx = 0;
        public List<AudioObject> mAudioList = new List<AudioObject>();
    }

    private class AudioObject
    {
        /// <summary>
        /// While this is true, UpdateVolume leaves this source's volume alone so that StopAudio can
        /// fade it.
        /// </summary>
        public bool mIsForceVolumeChange = false;
        public AudioSource mAudioSource;
    }

    /// <summary>
    /// Bundle for the names in mCmnSoundList, chosen ahead of the per-channel bundles.
    /// </summary>
    private static readonly string assetBundleCmn   = "UI_Preload";
    private static readonly string assetBundleSE    = LoaderSetting.sound_asset_se;
    private static readonly string assetBundleBGM   = LoaderSetting.sound_asset_bgm;
    private static readonly string assetBundleVoice = LoaderSetting.sound_asset_voice;

    /// <summary>
    /// Only the keys are read, by GetAssetBundleName; a name listed here loads from assetBundleCmn
    /// whatever its channel.
    /// </summary>
    private Dictionary<string, string> mCmnSoundList = new Dictionary<string, string>(){
        {"se_v_titlecall_01",   string.Empty},
        {"se_v_titlecall_02",   string.Empty},
        {"se_GameStart",        string.Empty},
        {"bgm_title_01",        string.Empty},
        {"bgm_Title_loop",      string.Empty},
    };

    /// <summary>
    /// Number of sources created per channel in Awake, and also the modulus for round-robin; Voice
    /// gets four so that up to four voices overlap, while every other channel reuses one source, so
    /// a new play replaces the old one.
    /// </summary>
    private Dictionary<eKind, int> mAudioNumList = new Dictionary<eKind, int>(){
        { eKind.BGMIntro,   1 },
        { eKind.BGM,        1 },
        { eKind.SE,         1 },
        { eKind.SELoop,     1 },
        { eKind.Voice,      4 },
    };

    private Dictionary<eKind, string> mBundleNameList = new Dictionary<eKind, string>(){
        { eKind.BGMIntro,   assetBundleBGM },
        { eKind.BGM,        assetBundleBGM },
        { eKind.SE,         assetBundleSE },
        { eKind.SELoop,     assetBundleSE },
        { eKind.Voice,      assetBundleVoice },
    };

    /// <summary>
    /// Must match the play coroutine method names exactly, because the Req* methods start them by
    /// this string and Stop cancels them by the same string.
    /// </summary>
    private Dictionary<eKind, string> mCoroutineNameList = new Dictionary<eKind, string>(){
        { eKind.BGMIntro,   "PlayBGMIntro" },
        { eKind.BGM,        "PlayBGM" },
        { eKind.SE,         "PlaySE" },
        { eKind.SELoop,     "PlaySELoop" },
        { eKind.Voice,      "PlayVoice" },
    };

    /// <summary>
    /// Final volume is base times custom; for example, BGM with a custom volume of 0.5 gives 0.08 *
    /// 0.5 = 0.04.
    /// </summary>
    private Dictionary<eKind, float> mBaseVolumeList = new Dictionary<eKind, float>(){
        { eKind.BGMIntro,   0.08f },
        { eKind.BGM,        0.08f },
        { eKind.SE,         0.15f },
        { eKind.SELoop,     0.15f },
        { eKind.Voice,      0.35f },
    };

    private Dictionary<eKind, float> mCustomVolumeList = new Dictionary<eKind, float>(){
        { eKind.BGMIntro,   1.0f },
        { eKind.BGM,        1.0f },
        { eKind.SE,         1.0f },
        { eKind.SELoop,     1.0f },
        { eKind.Voice,      1.0f },
    };

    private Dictionary<eKind, AudioList> mAudioSource = new Dictionary<eKind, AudioList>();

    /// <summary>
    /// Number of samples subtracted from the intro length when PlayBGMIntro schedules the main BGM.
    /// </summary>
    private static readonly ulong CHANGE_SAMPLE = 1152UL;

    /// <summary>
    /// When true, ReqBGM, ReqSE, ReqSELoop and ReqVoice return without starting anything; the Stop
    /// methods still work.
    /// </summary>
    public bool forceNoRequest = false;

    /// <summary>
    /// Stores the option value for both channels of a group; the sources pick it up on the next
    /// UpdateVolume.
    /// </summary>
    public void SetCustomVolume(eOptionKind kind, float volume)
    {
        switch (kind)
        {
            case eOptionKind.BGM :
                mCustomVolumeList[eKind.BGMIntro]   = volume;
                mCustomVolumeList[eKind.BGM]        = volume;
                break;

            case eOptionKind.SE :
                mCustomVolumeList[eKind.SE]     = volume;
                mCustomVolumeList[eKind.SELoop] = volume;
                break;

            case eOptionKind.Voice :
                mCustomVolumeList[eKind.Voice] = volume;
                break;

            default :
                Debug.LogError("SetCustomVolume : kind not found {0}", kind);
                break;
        }
    }

    public float GetCustomVolume(eOptionKind kind)
    {
        switch (kind)
        {
            case eOptionKind.BGM :
                // BGMIntro stands for the whole BGM group because SetCustomVolume always writes
                // both BGM entries together.
                return mCustomVolumeList[eKind.BGMIntro];

            case eOptionKind.SE :
                return mCustomVolumeList[eKind.SE];

            case eOptionKind.Voice :
                return mCustomVolumeList[eKind.Voice];

            default :
                Debug.LogError("SetCustomVolume : kind not found {0}", kind);
                return 0;
        }
    }

    /// <summary>
    /// Indexes the pool directly without advancing mCurrentIdx; num must be below the channel's
    /// source count.
    /// </summary>
    private AudioObject GetAudioObject(eKind kind, int num = 0)
    {
        return mAudioSource[kind].mAudioList[num];
    }

    private AudioObject GetNextAudioObject(eKind kind)
    {
        if (!mAudioSource.ContainsKey(kind)) {
            Debug.LogError("{0} not found", kind);
            return null;
        }
        var audioList = mAudioSource[kind];
        // Advances first, then returns, so for Voice (4 sources) successive calls on a fresh pool
        // give slots 1, 2, 3, 0; for one-source channels the slot is always 0.
        audioList.mCurrentIdx = (audioList.mCurrentIdx + 1) % mAudioNumList[kind];
        return audioList.mAudioList[audioList.mCurrentIdx];
    }

    private void ResetAudioList(eKind kind)
    {
        mAudioSource[kind].mCurrentIdx = 0;
    }

    private void Awake()
    {
        // Every channel needs its AudioList before any other call, since GetAudioObject, StopAudio
        // and UpdateVolume index mAudioSource without checking.
        foreach(var o in Enum.GetValues(typeof(eKind)))
        {
            // Converts the boxed enum value back to eKind.
            var kind = (eKind)Enum.Parse(typeof(eKind), o.ToString());

            mAudioSource[kind] = new AudioList();
            for (int i=0; i<mAudioNumList[kind]; i++)
            {
                // All sources live on this GameObject: eight in total with the counts in
                // mAudioNumList.
                var value = gameObject.AddComponent<AudioSource>();
                mAudioSource[kind].mAudioList.Add(new AudioObject(){ mAudioSource = value });
            }
        }

        gameObject.AddComponent<AudioListener>();
    }

    // Use this for initialization
    private void Start () {
    }

    // Update is called once per frame
    private void Update () {
        // Reapplies volumes every frame, so option changes take effect within one frame.
        UpdateVolume();
    }

    public void StopBGM()
    {
        // Both BGM channels are stopped, since an intro and its main track play on separate
        // sources.
        this.Stop(eKind.BGMIntro, 0.0f);
        this.Stop(eKind.BGM, 0.0f);
    }

    public void StopSE()
    {
        this.Stop(eKind.SE, 0.0f);
    }

    public void StopSELoop()
    {
        this.Stop(eKind.SELoop, 0.0f);
    }

    public void StopVoice()
    {
        this.Stop(eKind.Voice, 0.0f);
    }

    public void Stop(eKind kind, float fadetime = 0.0f)
    {
        // Cancels a pending play request started by name, so a clip that is still loading cannot
        // start playing after the stop.
        StopCoroutine(mCoroutineNameList[kind]);
        // fadetime counts frames, not seconds: StopAudio takes one volume step per yielded frame.
        StartCoroutine(StopAudio(kind, fadetime));
    }

    public void StopAll()
    {
        // This must come first; otherwise StopAllCoroutines would also end the StopAudio
        // coroutines that the loop below starts.
        StopAllCoroutines();
        foreach(var o in Enum.GetValues(typeof(eKind)))
        {
            var kind = (eKind)Enum.Parse(typeof(eKind), o.ToString());

            this.Stop(kind, 0.0f);
        }
    }

    /// <summary>
    /// Fades out both BGM channels over fadetime frames, then requests the new track; the default
    /// is 60 frames.
    /// </summary>
    public void StopAndPlayBGM(string audioname, bool isLoop = true, float fadetime = 60.0f)
    {
        StopCoroutine(mCoroutineNameList[eKind.BGM]);
        StartCoroutine(StopAndPlayCoroutine(audioname, isLoop, fadetime));
    }

    private IEnumerator StopAndPlayCoroutine(string audioname, bool isLoop = true, float fadetime = 0.0f)
    {
        this.Stop(eKind.BGMIntro, fadetime);
        this.Stop(eKind.BGM, fadetime);
        // Because of the post-decrement, fadetime 60 yields 61 frames (values 60 down to 0), so
        // ReqBGM runs after the fade's own 59 frames have finished.
        while (fadetime-- >= 0)
        {
            yield return fadetime;
        }
        // Goes through ReqBGM, so forceNoRequest can still block the new track.
        this.ReqBGM(audioname, isLoop);
    }

    private IEnumerator StopAudio(eKind kind, float fadetime = 0.0f)
    {
        // Start volumes are captured so that each frame removes the same fixed share of the
        // original level.
        Dictionary<AudioObject, float> startVolumes = new Dictionary<AudioObject, float>();
        List<AudioObject> audios = new List<AudioObject>();

        for (int i = 0; i < mAudioNumList[kind]; i++)
        {
            var audio = GetAudioObject(kind, i);
            // Flagged before fading so that UpdateVolume stops overwriting the volume; sources
            // without a clip are flagged as well but are not faded.
            audio.mIsForceVolumeChange = true;
            if (audio.mAudioSource.clip != null)
            {
                audios.Add(audio);
                startVolumes.Add(audio, audio.mAudioSource.volume);
            }
        }

        int _timer = 0;
        if (fadetime == 0)
        {
            foreach(var s in audios)
            {
                s.mAudioSource.volume = 0f;
            }
        }
        else
        {
            // Linear fade: with fadetime 60, _timer runs from 1 to 59 and each frame subtracts
            // start/60, leaving start/60, which the loop below sets to zero.
            while (fadetime > ++_timer)
            {
                foreach(var s in audios)
                {
                    s.mAudioSource.volume -= startVolumes[s] / (float)fadetime;
                }
                yield return true;
            }
        }
        foreach(var s in audios)
        {
            s.mAudioSource.volume = 0f;
        }

        // Clearing the clip and the flag hands each source back to UpdateVolume, and the
        // round-robin index is reset for the next play.
        for (int i = 0; i < mAudioNumList[kind]; i++)
        {
            var audio = GetAudioObject(kind, i);
            audio.mAudioSource.Stop();
            audio.mAudioSource.clip = null;
            audio.mIsForceVolumeChange = false;
            ResetAudioList(kind);
        }
    }

    private IEnumerator PlayBGM(PlayParam param)
    {
        eKind kind = eKind.BGM;

        // The load coroutine runs on the LocationEntityBase<BackGroundFrame> instance, so stopping
        // this manager's coroutines does not stop the load itself.
        var loader = new FactoryAssetFromAssetBundle<AudioClip>();

        LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(GetAssetBundleName(param.res_name, kind), param.res_name, false, false));

        TryLoop loop = new TryLoop().setMethod(()=>
        {
            return (loader.isLoaded == false);
        });
        // Yields a frame each time loop.Next() returns true; its predicate stays true while the
        // loader has not finished.
        while( loop.Next() ){
            yield return true;
        }

        var audioClip = loader.LoadAsyncResult;
        // A failed load logs a warning and ends without touching any source.
        if (audioClip == null)
        {
            Debug.LogWarning("PlayBGM: audioClip null {0}", param.res_name);
            yield break;
        }

        while (true)
        {
            // Checks once at the end of each frame until the clip data can play.
            if (audioClip.isReadyToPlay)
            {
                AudioObject audio = GetNextAudioObject(kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = param.isLoop;
                audio.mAudioSource.Play();
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Loads the intro clip and then the main clip, one after the other; if either load fails,
    /// nothing plays.
    /// </summary>
    private IEnumerator PlayBGMIntro(PlayParam param)
    {
        eKind kind_intro = eKind.BGMIntro;
        eKind kind       = eKind.BGM;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();

        LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(GetAssetBundleName(param.res_intro, kind_intro), param.res_intro, false, false));

        TryLoop loop = new TryLoop().setMethod(()=>
        {
            return (loader.isLoaded == false);
        });
        while( loop.Next() ){
            yield return true;
        }

        var audioClipIntro = loader.LoadAsyncResult;

        if (audioClipIntro == null)
        {
            Debug.LogWarning("PlayBGMIntro: audioClipIntro null {0}", param.res_intro);
            yield break;
        }

        var loader2 = new FactoryAssetFromAssetBundle<AudioClip>();

        LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader2.loadAsync(GetAssetBundleName(param.res_name, kind), param.res_name, false, false));

        TryLoop loop2 = new TryLoop().setMethod(()=>
        {
            return (loader2.isLoaded == false);
        });
        while( loop2.Next() ){
            yield return true;
        }

        var audioClip = loader2.LoadAsyncResult;
        if (audioClip == null)
        {
            Debug.LogWarning("PlayBGMIntro: audioClip null {0}", param.res_name);
            yield break;
        }

        while (true)
        {
            if (audioClipIntro.isReadyToPlay)
            {
                AudioObject audio_intro  = GetNextAudioObject(kind_intro);
                // The clip is assigned as well as passed to PlayOneShot so that its samples can be
                // read below, and so that StopAudio, which fades only sources with a clip,
                // includes this source.
                audio_intro.mAudioSource.clip = audioClipIntro;
                audio_intro.mAudioSource.PlayOneShot(audioClipIntro);

                AudioObject audio = GetNextAudioObject(kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = param.isLoop;
                // Delays the main track by the intro length in samples minus CHANGE_SAMPLE, so the
                // main track begins slightly before the intro ends.
                audio.mAudioSource.Play(((ulong)audio_intro.mAudioSource.clip.samples) - CHANGE_SAMPLE);

                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private IEnumerator PlaySE(PlayParam param)
    {
        eKind kind = eKind.SE;

        // Loads synchronously from an already downloaded bundle; if the bundle is not present yet,
        // the request is dropped rather than retried.
        var assetbundle = GetAssetBundle(GetAssetBundleName(param.res_name, kind));

        if (assetbundle == null)
        {
            Debug.LogWarning("not ready assetbundle {0}", param.res_name);
            yield break;
        }

        var audioClip = assetbundle.Load(param.res_name, typeof(AudioClip)) as AudioClip;
        if (audioClip == null)
        {
            Debug.LogWarning("PlaySE: audioClip null {0}", param.res_name);
            yield break;
        }

        while (true)
        {
            if (audioClip.isReadyToPlay)
            {
                // SE has one source, so this restarts it with the new clip and cuts off any SE
                // that is still playing.
                var audio = GetNextAudioObject(kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = false;
                audio.mAudioSource.Play();
                Debug.Log(".. play {0}\n{1}\n{2}", param.res_name, LoadUri.getUriName(audio.mAudioSource.transform), audioClip.name);
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private IEnumerator PlaySELoop(PlayParam param)
    {
        eKind kind = eKind.SELoop;

        var assetbundle = GetAssetBundle(GetAssetBundleName(param.res_name, kind));
        if (assetbundle == null)
        {
            Debug.LogWarning("not ready assetbundle {0}", param.res_name);
            yield break;
        }

        var audioClip = assetbundle.Load(param.res_name, typeof(AudioClip)) as AudioClip;
        if (audioClip == null)
        {
            Debug.LogWarning("PlaySELoop: audioClip null {0}", param.res_name);
            yield break;
        }

        while (true)
        {
            if (audioClip.isReadyToPlay)
            {
                var audio = GetNextAudioObject(kind);
                audio.mAudioSource.clip = audioClip;
                // Always loops, whatever PlayParam.isLoop holds; it keeps playing until Stop is
                // called.
                audio.mAudioSource.loop = true;
                audio.mAudioSource.Play();
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private IEnumerator PlayVoice(PlayParam param)
    {
        eKind kind = eKind.Voice;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();

        // An explicit bundle in the request takes priority; a null or empty one falls back to
        // GetAssetBundleName.
        LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));

        TryLoop loop = new TryLoop().setMethod(()=>
        {
            return (loader.isLoaded == false);
        });
        while( loop.Next() ){
            yield return true;
        }

        var audioClip = loader.LoadAsyncResult;
        if (audioClip == null)
        {
            Debug.LogWarning("PlayVoice: audioClip null {0}", param.res_name);
            yield break;
        }

        while (true)
        {
            if (audioClip.isReadyToPlay)
            {
                var audio = GetNextAudioObject(kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = false;
                audio.mAudioSource.Play();
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void ReqBGM(string name, bool isLoop, string intro = null)
    {
        if (forceNoRequest) {
            return;
        }
        // A non-null intro routes the request to PlayBGMIntro, which plays the intro and then
        // name.
        if (intro != null)
        {
            // Started by string name so that Stop can cancel it while it is still loading.
            StartCoroutine(mCoroutineNameList[eKind.BGMIntro], new PlayParam(){ res_intro = intro, res_name = name, isLoop = isLoop });
        }
        else
        {
            StartCoroutine(mCoroutineNameList[eKind.BGM], new PlayParam(){ res_name = name, isLoop = isLoop });
        }
    }

    public void ReqSE(string name)
    {
        if (forceNoRequest) {
            return;
        }
        StartCoroutine(mCoroutineNameList[eKind.SE], new PlayParam(){ res_name = name });
    }

    public void ReqSELoop(string name)
    {
        if (forceNoRequest) {
            return;
        }
        StartCoroutine(mCoroutineNameList[eKind.SELoop], new PlayParam(){ res_name = name });
    }
    
    public void ReqVoice(VoiceSetting setting, string name)
    {
        // Looks up the property of setting named by name; that property's value, as a string,
        // becomes the clip name, and setting.assetbundle becomes the bundle.
        PropertyInfo p = MyRefretion.GetProperty<VoiceSetting>(setting, name);
        object o = p.GetValue(setting, null);
        if (o == null)
        {
            Debug.LogError("VoiceSetting : {0} is not property", name);
        }
        else
        {
            ReqVoice(o.ToString(), setting.assetbundle);
        }
    }

    public void ReqVoice(string name, string bundle = null) //PlayVoice
    {
        if (forceNoRequest) {
            return;
        }
        StartCoroutine(mCoroutineNameList[eKind.Voice], new PlayParam(){ res_name = name, assetbundle = bundle});
    }

    private string GetAssetBundleName(string res, eKind kind)
    {
        // For example, "bgm_title_01" requested as BGM resolves to "UI_Preload"; a name not in the
        // list resolves to the channel's own bundle.
        if (mCmnSoundList.ContainsKey(res)) { return assetBundleCmn; }
        return mBundleNameList[kind];
    }

    private AssetBundle GetAssetBundle(string bundleName)
    {
        return AssetBundleDLFromXML.instance.table(bundleName);
    }

    private void UpdateVolume()
    {
        foreach(var o in Enum.GetValues(typeof(eKind)))
        {
            var kind = (eKind)Enum.Parse(typeof(eKind), o.ToString());

            for (int i=0; i<mAudioNumList[kind]; i++)
            {
                var audio = mAudioSource[kind].mAudioList[i];
                // Skips sources that are mid-fade; every other source gets base times custom
                // volume each frame.
                if (!audio.mIsForceVolumeChange)
                {
                    audio.mAudioSource.volume = mBaseVolumeList[kind] * mCustomVolumeList[kind];
                }
            }
        }
    }
}
