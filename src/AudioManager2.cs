using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using System.Reflection;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class AudioManager2 : SystemBase<AudioManager2>
{
    [SerializeField]
    public bool forceNoRequest = false;
    [SerializeField]
    public bool isChangeVolume = false;

    AudioManager_DefineSetting mDefine = new AudioManager_DefineSetting();

    public enum eOptionKind
    {
        BGM,
        SE,
        Voice,
    }

    #region ===================================public interface=======================================

    public void SetCustomVolume(eOptionKind kind,float volume)
    {
        switch(kind){

        case eOptionKind.BGM:
            GetKindSetting(eKind.BGMIntro).volume = volume;
            GetKindSetting(eKind.BGM).volume = volume;
            break;
        case eOptionKind.SE:
            GetKindSetting(eKind.SE).volume = volume;
            GetKindSetting(eKind.SELoop).volume = volume;
            break;
        case eOptionKind.Voice:
            GetKindSetting(eKind.Voice).volume = volume;
            break;

        default:
            Debug.LogError("SetCustomVolume : kind not found {0}",kind);
            break;
        }

        isChangeVolume = true;
    }

    /// <summary>
    ///DefineSettingに定義したパラメータを返す
    /// </summary>
    /// <returns>The custom volume.</returns>
    /// <param name="kind">Kind.</param>
    private KindSettings GetKindSetting(eKind kind)
    {
        return mKindSettings.First(c => c.mKind == kind);
    }

    /// <summary>
    /// セーブされいてる設定からの現在の音量
    /// </summary>
    /// <returns>The custom volume.</returns>
    /// <param name="kind">Kind.</param>
    public float GetCustomVolume(eOptionKind kind)
    {
        switch(kind){
            
        case eOptionKind.BGM:
            return GetKindSetting(eKind.BGMIntro).volume;
        case eOptionKind.SE:
            return GetKindSetting(eKind.SE).volume;
        case eOptionKind.Voice:
            return GetKindSetting(eKind.Voice).volume;
            
        default:
            Debug.LogError("SetCustomVolume : kind not found {0}",kind);
            return 0;
        }
    }

    #endregion

    #region ================================ Private member =================================

    /// <summary>
    /// サウンド毎の設定を保持.
    /// </summary>
    [SerializeField]
    private List<KindSettings> mKindSettings = new List<KindSettings>();

    /// <summary>
    /// サウンドインスタンスを保持
    /// </summary>
    [SerializeField]
    private List<AudioList> mAudioSource = new List<AudioList>();

    /// <summary>
    /// nguiのSE用
    /// </summary>
    [SerializeField]
    private List<NguiAudioList> mSoundNGUI = new List<NguiAudioList>();

    /// <summary>
    /// 音設定
    /// </summary>
    [Serializable]
    private class KindSettings
    {
        public eKind mKind = new eKind();

        /// <summary>
        /// 基本ボリューム
        /// </summary>
        public float baseVolume = 0.0f;

        /// <summary>
        /// カスタムボリューム(オプションで設定した値がいる)
        /// </summary>
        public float volume = 0.0f;

        /// <summary>
        /// アセットバンドル名
        /// </summary>
        public string assetbundle = default(string);

        /// <summary>
        /// 同時再生数
        /// </summary>
        public int audioNum = 0;

        /// <summary>
        /// コルーチン名
        /// </summary>
        public string coroutineName = default(string);
    }

	public enum eKind
	{
		BGMIntro,
		BGM,
		SE,
		SELoop,
		Voice,
	}

    [Serializable]
    private class PlayParam{
        public string res_intro;
        public string res_name;
        public bool isLoop;
		public string assetbundle;
        public GameObject character;
    }

    /// <summary>
    /// 再生するリスト
    /// </summary>
    [Serializable]
    private class AudioList{
        public int mCurrentIdx;
        public eKind mKind = new eKind();
        public List<AudioObject> mAudioList = new List<AudioObject>();
    }

    /// <summary>
    /// Nguiのオブジェクト
    /// </summary>
    [Serializable]
    private class NguiAudioList{
        public int mCurrentIdx;
        public eKind mKind = new eKind();
        public List<UIPlaySound> mAudioList = new List<UIPlaySound>();
    }

    /// <summary>
    /// 再生オブジェクト
    /// </summary>
    [Serializable]
    private class AudioObject{
        public bool mIsForceVolumeChange;
        public AudioSource mAudioSource;
        public GameObject mCharacter;
    }

    /// <summary>
    /// kind,設定を取得後、グループリストが無ければ生成
    /// </summary>
    /// <returns>The audio list.</returns>
    /// <param name="kind">Kind.</param>
    private AudioList GetAudioList(eKind kind)
    {
        // 存在判定
        if (mAudioSource.Where(c => c.mKind == kind).Count() == 0)
        {
            // グループが無かったら作る
            mAudioSource.Add(new AudioList(){
                mKind = kind,
                mAudioList = new List<AudioObject>(),
            });
        }

		return mAudioSource.First(c => c.mKind == kind);
    }

    /// <summary>
    /// 再生オブジェクトを取得
    /// </summary>
    /// <returns>The audio object.</returns>
    /// <param name="kind">Kind.</param>
    /// <param name="num">Number.</param>
    private AudioObject GetAudioObject(eKind kind, int num = 0)
    {
        return this.GetAudioList(kind).mAudioList[num];
    }

    /// <summary>
    /// 次のKindの再生オブジェクトを取得
    /// </summary>
    /// <returns>The next audio object.</returns>
    /// <param name="kind">Kind.</param>
    private AudioObject GetNextAudioObject(eKind kind)
    {
        if (mAudioSource.Where(c => c.mKind == kind).Count () <= 0)
        {
            Debug.LogError ("{0} not found", kind);
            return null;
        }

        AudioList a = GetAudioList(kind);
        a.mCurrentIdx = (a.mCurrentIdx + 1) % GetKindSetting (kind).audioNum;
        return a.mAudioList [a.mCurrentIdx];
    }

    /// <summary>
    /// キャラ指定をいれて音を再生
    /// </summary>
    /// <returns>The character audio object.</returns>
    /// <param name="chara">Chara.</param>
    /// <param name="kind">Kind.</param>
    private AudioObject GetCharacterAudioObject(GameObject chara,eKind kind)
    {
        if (mAudioSource.Where(c => c.mKind == kind).Count () <= 0)
        {
            Debug.LogError ("{0} not found", kind);
            return null;
        }

        //もしObjectが登録してあるとそれを返す
        if (chara != null && GetAudioList (kind).mAudioList.Where (c => c.mCharacter != null && ((UnityEngine.Object)c.mCharacter).GetHashCode () == ((UnityEngine.Object)chara).GetHashCode ()).Count () > 0) 
        {
            return GetAudioList (kind).mAudioList.First (c => c.mCharacter != null && ((UnityEngine.Object)c.mCharacter).GetHashCode () == ((UnityEngine.Object)chara).GetHashCode ());
        }

        //登録するようにする
        AudioObject a = GetNextAudioObject (kind);
        a.mCharacter = chara;
        return a;
    }

    private void ResetAudioList(eKind kind)
    {
        GetAudioList(kind).mCurrentIdx = 0;
    }

    #endregion

    /// <summary>
    /// 全データの設定と初期化
    /// </summary>
    private void Initialize()
    {
        // Kind毎の情報を保存
        foreach (var item in Enum.GetValues(typeof(eKind)))
        {
            eKind kind = (eKind)Enum.Parse(typeof(eKind), item.ToString());
			mKindSettings.Add(new KindSettings()
            {
					mKind = kind,
					assetbundle = mDefine.mBundleNameList[kind],
					audioNum = mDefine.mAudioNumList[kind],
					baseVolume = mDefine.mBaseVolumeList[kind],
					volume = mDefine.mCustomVolumeList[kind],
					coroutineName = mDefine.mCoroutineNameList[kind],
            });
        }
    }

    /// <summary>
    ///全サウンドデータにコンポーネントを君の数分突っ込む
    /// </summary>
    void Awake ()
    {
        Initialize(); // 初期化

        // 再生オブジェクトを生成
        foreach (var item in Enum.GetValues(typeof(eKind)))
        {
            eKind kind = (eKind)Enum.Parse(typeof(eKind), item.ToString());
            AudioList mAudioList = GetAudioList(kind); // リスト取得
            for (int i = 0; i < GetKindSetting(kind).audioNum; i++)
            {
				AudioSource source = gameObject.AddComponent<AudioSource>();
                mAudioList.mAudioList.Add(new AudioObject()
	                {
						mAudioSource = source,
					}
				);
        	}
        }

        //Saveの情報を取得して、保存値があれば適用
        SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance ();
		Savedata_OtherSettings otherSettings = save.Read<Savedata_OtherSettings> ();
        if (otherSettings != null) {
        	SetCustomVolume (eOptionKind.BGM, otherSettings.bgm_volume);
			SetCustomVolume (eOptionKind.SE, otherSettings.se_volume);
			SetCustomVolume (eOptionKind.Voice, otherSettings.voice_volume);

            if(!otherSettings.sound_dl){
                forceNoRequest = true;
            }else{
                forceNoRequest = false;
            }
        }

        //リスナーを追加.
		gameObject.AddComponent<AudioListener>();
    }

    void Start(){
    }

    void Update() {
        UpdateVolume();
    }

    #region ==================  Emission ======================

    /// <summary>
    /// BGM再生を止める
    /// </summary>
    /// <param name="fadetime">Fadetime.</param>
    public void StopBGM(float fadetime = 0.0f)
    {
        Stop(eKind.BGMIntro, fadetime);
        Stop(eKind.BGM, fadetime);
    }

    public void StopSE(){
        Stop(eKind.SE, 0.0f);
    }

    public void StopSELoop(){
        Debug.Log("================================================== StopSELoop ==================================================");
        Stop(eKind.SELoop, 0.0f);
    }

    public void StopVoice(){
        Stop(eKind.Voice, 0.0f);
    }
    /// <summary>
    ///指定したKind番号の音停止.
    /// </summary>
    /// <param name="list">List.</param>
    /// <param name="fadetime">Fadetime.</param>
    public void Stop(eKind kind, float fadetime = 0.0f)
    {
        string name = mKindSettings.First(c => c.mKind == kind).coroutineName;
        StopCoroutine(name);
        StartCoroutine(StopAudio(kind, fadetime));
    }

    public void StopAll(){

        StopAllCoroutines();
        // Kind毎の情報を保存
        foreach (var item in Enum.GetValues(typeof(eKind)))
        {
            eKind kind = (eKind)Enum.Parse(typeof(eKind), item.ToString());

            Stop(kind);
        }
    }

    public void StopAndPlayBGM(string audioname,bool isLoop = true,float fadetime = 60f,string intro = null,string bundle = null){
        
        StopCoroutine(GetKindSetting(eKind.BGM).coroutineName);
        StartCoroutine(StopAndPlayCoroutine(audioname,isLoop,fadetime,intro,bundle));
    }

    private IEnumerator StopAndPlayCoroutine(string audioname, bool isLoop = true, float fadetime = 0f, string intro = null, string bundle = null){

        Stop(eKind.BGMIntro,fadetime);
        Stop(eKind.BGM,fadetime);
        
        while(fadetime >= 0f){
            yield return --fadetime;
        }

        ReqBGM(audioname,isLoop,intro,bundle);

        yield break;
    }

    private IEnumerator StopAudio(eKind kind, float fadetime = 0.0f)
    {
        Dictionary<AudioObject,float> startVolumes = new Dictionary<AudioObject, float>();
        Dictionary<AudioObject,AudioClip> startClips = new Dictionary<AudioObject, AudioClip>();
        List<AudioObject> audios  = new List<AudioObject>();
        for (int i = 0; i < GetKindSetting(kind).audioNum; ++i)
        {
            AudioObject audio = GetAudioObject(kind, i);
            audio.mIsForceVolumeChange = true;
            startClips.Add(audio, audio.mAudioSource.clip);
            if (audio.mAudioSource.clip != null)
            {
                audios.Add(audio);
                startVolumes.Add(audio, audio.mAudioSource.volume);
            }
        }

        int _timer = 0;
        if (fadetime == 0.0f)
        {
            foreach (AudioObject s in audios)
            {
                s.mAudioSource.volume = 0;
            }
        }
        else
        {
            while (0 < fadetime - ++_timer)
            {
                foreach (AudioObject s in audios.Where(c => c.mAudioSource.clip == startClips[c]))
                {
                    s.mAudioSource.volume -= startVolumes[s] / fadetime;
                }
                yield return true;
            }
        }

        foreach (AudioObject s in audios.Where(c => c.mAudioSource.clip == startClips[c]))
        {
            s.mAudioSource.volume = 0;
        }

        // A sound requested during the fade keeps playing, and UpdateVolume gives it its volume.
        for (int i = 0; i < GetKindSetting(kind).audioNum; ++i)
        {
            AudioObject audio = GetAudioObject(kind, i);
            if (audio.mAudioSource.clip == startClips[audio])
            {
                audio.mAudioSource.Stop();
                audio.mAudioSource.clip = null;
            }
            audio.mIsForceVolumeChange = false;
            ResetAudioList(kind);
        }
        isChangeVolume = true;
    }

    public void ReqBGM (string name,bool isLoop = true,string intro = null,string bundle = null) {

        if(forceNoRequest){
            return ;
        }

        if(intro != null){
            //イントロがあるものはBGMIntroにリクエスト
            StartCoroutine (GetKindSetting(eKind.BGMIntro).coroutineName, new PlayParam () {
                res_intro = intro,
                res_name = name,
                isLoop = isLoop,
                assetbundle = bundle,
            });
        }else{
            StartCoroutine (GetKindSetting(eKind.BGM).coroutineName, new PlayParam () {
                res_name = name,
                isLoop = isLoop,
                assetbundle = bundle,
            });
        }
    }

    public void ReqSE (string name, string bundle = null) {
        Debug.Log("ReqSE: {0}","Sound/SE/" + name);
        if(forceNoRequest){
            return ;
        }

        StartCoroutine (GetKindSetting(eKind.SE).coroutineName, new PlayParam () {
            res_name = name,
            assetbundle = bundle,
        });
    }

    public void ReqSELoop (string name, string bundle = null) {
        Debug.Log("ReqSELoop: {0}","Sound/SE/" + name);
        if(forceNoRequest){
            return ;
        }

        StartCoroutine (GetKindSetting(eKind.SELoop).coroutineName, new PlayParam () {
            res_name = name,
            assetbundle = bundle,
        });
    }

    public void ReqVoice(VoiceSetting setting, string name, GameObject character = null){

        PropertyInfo info = MyRefretion.GetProperty<VoiceSetting> (setting, name);
        object obj = info.GetValue (setting, null);
        if (obj == null) {
            Debug.LogError ("VoiceSetting : {0} is not property", name);
            return;
        }
        ReqVoice (obj.ToString (),setting.assetbundle, character);
    }

    public void ReqVoice (string name, string bundle = null, GameObject character = null) {

        if(forceNoRequest){
            return ;
        }

        StartCoroutine (GetKindSetting(eKind.Voice).coroutineName, new PlayParam () {
            res_name = name,
            assetbundle = bundle,
            character = character,
        });
    }

    #endregion

    #region ================================================================================================
    #region コルーチン

    private IEnumerator PlayBGM(PlayParam param) {
        isChangeVolume = true;

        eKind kind = eKind.BGM;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_name,kind) : param.assetbundle,
            param.res_name, false, false
        ));

		var loop = new TryLoop ().setMethod (() => {
			return !loader.isLoaded;
		});
		while (loop.Next ()) {
			yield return true;
		}

		AudioClip audioClip = loader.LoadAsyncResult;
        if (audioClip == null) {
            Debug.LogWarning("PlayBGM: audioClip null {0}",param.res_name);
            yield break;
        }

        //再生可能になるまで待つ
        while (true) {
            if (audioClip.isReadyToPlay) {
                AudioObject audio = GetNextAudioObject (kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = param.isLoop;
                audio.mAudioSource.Play();
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Intro付きのサウンド
    /// </summary>
    /// <returns>The bgmintro.</returns>
    /// <param name="param">Parameter.</param>
    private IEnumerator PlayBGMIntro(PlayParam param) {

        isChangeVolume = true;

        eKind kind_intro = eKind.BGMIntro;
        eKind kind = eKind.BGM;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_intro,kind_intro) : param.assetbundle,
            param.res_intro, false, false
        ));

		var loop = new TryLoop ().setMethod (() => {
			return !loader.isLoaded;
		});
		while (loop.Next ()) {
			yield return true;
		}

		AudioClip audioClipIntro = loader.LoadAsyncResult;
        if (audioClipIntro == null)
        {
            Debug.LogWarning("PlayBGMIntro: audioClipIntro null {0}",param.res_intro);
            yield break;
        }


        var loader2 = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader2.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_name,kind) : param.assetbundle,
            param.res_name, false, false
        ));

		var loop2 = new TryLoop ().setMethod (() => {
			return !loader2.isLoaded;
		});
		while (loop2.Next ()) {
			yield return true;
		}

		AudioClip audioClip = loader2.LoadAsyncResult;
        if (audioClip == null)
        {
            Debug.LogWarning("PlayBGMIntro: audioClip null {0}",param.res_name);
            yield break;
        }

        //再生可能になるまで待つ
        while (true) {
            if (audioClipIntro.isReadyToPlay) {
                //出だしの再生
                AudioObject audio_intro = GetNextAudioObject (kind_intro);
                audio_intro.mAudioSource.clip = audioClipIntro;
                audio_intro.mAudioSource.PlayOneShot (audioClipIntro);

                //ループ部分の再生をスケジューリング
                AudioObject audio = GetNextAudioObject (kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = param.isLoop;
                audio.mAudioSource.PlayDelayed (audio_intro.mAudioSource.clip.length);
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator PlaySE(PlayParam param) {

        isChangeVolume = true;

        eKind kind = eKind.SE;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_name,kind) : param.assetbundle,
            param.res_name, false, false
        ));

		var loop = new TryLoop ().setMethod (() => {
			return !loader.isLoaded;
		});
		while (loop.Next ()) {
			yield return true;
		}

		AudioClip audioClip = loader.LoadAsyncResult;
        if (audioClip == null) {
            Debug.LogWarning("PlaySE: audioClip null {0}",param.res_name);
            yield break;
        }

        //再生可能になるまで待つ
        while (true) {
            if (audioClip.isReadyToPlay) {
                AudioObject audio = GetCharacterAudioObject(param.character,kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = false;
                audio.mAudioSource.Play ();
                yield break;
            }
            yield return new WaitForEndOfFrame ();
        }
    }

    private IEnumerator PlaySELoop(PlayParam param) {

        isChangeVolume = true;

        eKind kind = eKind.SELoop;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_name,kind) : param.assetbundle,
            param.res_name, false, false
        ));

		var loop = new TryLoop ().setMethod (() => {
			return !loader.isLoaded;
		});
		while (loop.Next ()) {
			yield return true;
		}

		AudioClip audioClip = loader.LoadAsyncResult;
        if (audioClip == null) {
            Debug.LogWarning("PlaySELoop: audioClip null {0}",param.res_name);
            yield break;
        }

        //再生可能になるまで待つ
        while (true) {
            if (audioClip.isReadyToPlay) {
                AudioObject audio = GetNextAudioObject (kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = true;
                audio.mAudioSource.Play ();
                yield break;
            }

            yield return new WaitForEndOfFrame ();
        }
    }
    /// <summary>
    /// 仕様は SE　と似てるが別物
    /// </summary>
    /// <returns>The voice.</returns>
    /// <param name="param">Parameter.</param>
    private IEnumerator PlayVoice(PlayParam param) {

        isChangeVolume = true;

        eKind kind = eKind.Voice;

        var loader = new FactoryAssetFromAssetBundle<AudioClip>();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine ( loader.loadAsync(
            string.IsNullOrEmpty(param.assetbundle) ? this.GetAssetBundleName (param.res_name,kind) : param.assetbundle,
            param.res_name, false, false
        ));

		var loop = new TryLoop ().setMethod (() => {
			return !loader.isLoaded;
		});
		while (loop.Next ()) {
			yield return true;
		}

		AudioClip audioClip = loader.LoadAsyncResult;
        if (audioClip == null) {
            Debug.LogWarning("PlayVoice: audioClip null {0}",param.res_name);
            yield break;
        }

        //再生可能になるまで待つ
        while (true) {
            if (audioClip.isReadyToPlay) {

                //ゲームオブジェクトが登録して合っても登録した順番で再生
                AudioObject audio = GetCharacterAudioObject(param.character,kind);
                audio.mAudioSource.clip = audioClip;
                audio.mAudioSource.loop = false;
                audio.mAudioSource.Play ();
                yield break;
            }
            yield return new WaitForEndOfFrame ();
        }
    }
    #endregion
    #endregion

    #region  非公開メソッド


    /// <summary>
    /// 共通かkindから、AssetBundle名を返す
    /// </summary>
    /// <returns>The asset bundle name.</returns>
    /// <param name="res">Res.</param>
    /// <param name="kind">Kind.</param>
    private string GetAssetBundleName(string res, eKind kind){

        if (mDefine.mCmnSoundList.ContainsKey (res)) {
            return mDefine.assetBundleCmn;
        } else {
            //指定kindリストを作成
            return  mKindSettings.First(c => c.mKind == kind).assetbundle;
        }
    }

    /// <summary>
    /// assetBundle名から、BundleのAssetBundleを返す
    /// </summary>
    /// <returns>The asset bundle.</returns>
    /// <param name="bundleName">Bundle name.</param>
    private AssetBundle GetAssetBundle(string bundleName){
        return AssetBundleDLFromXML.instance.table (bundleName);
    }

    /// <summary>
    /// ボリューム更新
    /// </summary>
    private void UpdateVolume() {

        if (isChangeVolume) {
            for (int group = 0; group < mAudioSource.Count; group++){

                AudioList mAudioList = mAudioSource.ElementAt(group);
                for (int item = 0; item < mAudioList.mAudioList.Count; item++) {

                    AudioObject obj = mAudioList.mAudioList.ElementAt(item);
                    if (!obj.mIsForceVolumeChange) {

                        // ボリューム算出
                        obj.mAudioSource.volume = GetKindSetting (mAudioList.mKind).baseVolume * GetKindSetting (mAudioList.mKind).volume;
                    }
                }
            }
            isChangeVolume = false;
        }
    }

    private void CheckNguiSound(){

        for (int group = 0; group < mSoundNGUI.Count; group++){
            
            NguiAudioList mAudioList = mSoundNGUI.ElementAt(group);
            for (int item = 0; item < mAudioList.mAudioList.Count; item++) {
                
                UIPlaySound obj = mAudioList.mAudioList.ElementAt(item);
                if(obj == null || obj.gameObject == null){
                
                    mAudioList.mAudioList.Remove(obj);
                    item--;
                }
            }
        }
    }

    /// <summary>
    /// ボリューム更新
    /// </summary>
    private void UpdateVolumeNgui() {

        for (int group = 0; group < mSoundNGUI.Count; group++){
            
            NguiAudioList mAudioList = mSoundNGUI.ElementAt(group);
            for (int item = 0; item < mAudioList.mAudioList.Count; item++) {
                
                // ボリューム算出
                audio.volume = this.GetKindSetting (mAudioList.mKind).baseVolume * this.GetKindSetting (mAudioList.mKind).volume;
            }
        }
    }

    /// <summary>
    /// kindで指定された再生オブジェクトが無ければ作成
    /// </summary>
    /// <returns>The source list.</returns>
    /// <param name="kind">Kind.</param>
    public void AddAudio(eKind kind, UIPlaySound sound) {

        lock (mSoundNGUI) {
            if (mSoundNGUI.Where(c => c.mKind == kind).Count() == 0) {
                mSoundNGUI.Add(new NguiAudioList(){
                    mKind = kind,
                    mAudioList = new List<UIPlaySound>()
                });
            }
            mSoundNGUI.First(c => c.mKind == kind).mAudioList.Add(sound);
            isChangeVolume = true;

            // チェック
            CheckNguiSound();
        }
    }


    #endregion
}
