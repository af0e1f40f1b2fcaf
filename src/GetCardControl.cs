/*
 * Shows the acquired-card screen for the card held by the GetCard location. Awake hides the
 * panels, copies the card data and its new flag, and sets the rarity star. CardLoad then fills in
 * the sprite, the NEW mark, the speech text, the name and the rarity effect, and finally reports
 * that loading has ended. Awake also plays an end sound at once and queues a voice by rarity.
 * OnPushOK, sent by the OK button, removes the background frame location and then runs the
 * caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class GetCardControl : MonoBehaviour {
	
	private MstMonster mMonsterData;		//獲得カードの情報
	private bool mNewFlag;					//初獲得か否か
	
	private readonly string BUNDLE = "Voice_3";
	private readonly string VOICE_NORMAL = "v_043_026";
	private readonly string VOICE_RARE = "v_043_027";
	private readonly string VOICE_SUPERRARE1 = "v_043_028";
	private readonly string VOICE_SUPERRARE2 = "v_043_029";
	private readonly float TIME_LAG = 1.0f;
	
	void Awake()
	{
		//まず、パネル非表示
		LPDNGUI.UIPanelStatic (gameObject.transform.parent.gameObject, false);
		LPDNGUI.UIPanelStatic (gameObject, false);
		
		//獲得カードデータ取得
		mMonsterData = LocationEntityBase<GetCard>.getInstance().mMonsterData;
		mNewFlag = LocationEntityBase<GetCard>.getInstance().mNewFlag;
		
		int rare = mMonsterData.chara_rare;
		
		Transform ttt = transform.Find("rare_star");
		if(ttt)
		{
			Animator animator = ttt.GetComponent<Animator>();
			for( int i = 1;i <= 5;i++)
			{
				// Exactly one bool ends up true, the one whose two-digit index equals the rarity;
				// for example, rarity 3 sets star@03, and a rarity outside 1..5 leaves all five
				// false.
				animator.SetBool(string.Format("star@{0:d2}",i),i == rare);
			}
		}	
		CardLoad();
		
		//ガチャ演出SE再生
		if(rare <= 4)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_gasya_end_rare4");
		}
		else
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_gasya_end_rare5");
		}
		
		//ガチャボイス再生
		if( rare <= 2 )
		{
			Action call_back = ()=>{
				SystemBase<AudioManager2>.Instance.ReqVoice(VOICE_NORMAL,BUNDLE);
			};
			// Voices by rarity are normal for 1-2, rare for 3-4, and a separate voice each for 5
			// and 6; every other value queues none, and each voice plays TIME_LAG seconds after
			// the end sound through the queue.
			QueboxCollection.Que.Add(new QueEntity_Default(call_back),TIME_LAG);
		}
		else if(rare > 2 && rare <= 4)
		{
			Action call_back = ()=>{
				SystemBase<AudioManager2>.Instance.ReqVoice(VOICE_RARE,BUNDLE);
			};
			QueboxCollection.Que.Add(new QueEntity_Default(call_back),TIME_LAG);
		}
		else if(rare == 5)
		{
			Action call_back = ()=>{
				SystemBase<AudioManager2>.Instance.ReqVoice(VOICE_SUPERRARE1,BUNDLE);
			};
			QueboxCollection.Que.Add(new QueEntity_Default(call_back),TIME_LAG);
		}
		else if(rare == 6)
		{
			Action call_back = ()=>{
				SystemBase<AudioManager2>.Instance.ReqVoice(VOICE_SUPERRARE2,BUNDLE);
			};
			QueboxCollection.Que.Add(new QueEntity_Default(call_back),TIME_LAG);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// OK on the card (sent by the prefab's button): the card screen goes and the caller's
	/// callback runs.
	/// </summary>
	void OnPushOK()
	{
		GetCard location = LocationEntityBase<GetCard>.getInstance();
		LocationEntityBase<BackGroundFrame>.RemoveLocation(location.state);
		if (location.mPushOK != null) location.mPushOK();
	}
	
	private void CardLoad()
	{
		//カード画像差し替え
		UISprite uiSpCard = gameObject.transform.Find("card").GetComponent<UISprite>();
		if(uiSpCard != null)
		{
			// The card index is stored as a string and parsed to an int to choose the atlas
			// sprite.
			SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(mMonsterData.index),uiSpCard);
		}
		//new表示
		GameObject newObj = gameObject.transform.Find("new").gameObject;
		if( mNewFlag )
		{
			newObj.SetActive( true );
		}
		else
		{
			newObj.SetActive( false );
		}
		
		Dictionary<string,CardGetSpeech> d = ISettingGetter<JsonData,CardGetSpeech>.GetAll();
		// The indexer needs a speech entry for every card index that can be shown, because there
		// is no fallback text.
		CardGetSpeech temp = d[mMonsterData.index];
		
		UILabel uiLabelMessage = gameObject.transform.Find("words_base/text_words").GetComponent<UILabel>();
		if(uiLabelMessage != null )
		{
			uiLabelMessage.text = temp.massage;	
		}
		
		UILabel uiLabelName = gameObject.transform.Find("words_base/text_name").GetComponent<UILabel>();
		if(uiLabelName != null )
		{
			uiLabelName.text = mMonsterData.name;	
		}
		
		//カード周りのエフェクト生成
		Transform scale_target = null;
		// Rarities 3, 4 and 5-or-more each create their own looping effect on this object;
		// rarities 1 and 2 get none, so scale_target stays null and the correction below is
		// skipped.
		if( mMonsterData.chara_rare == 3 )
		{
			SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject,"eff_ga_0000_00","Infinite").EnableHitSlow = false;
			scale_target = transform.Find("[owner@eff_ga_0000_00@GetCard_Normal@target@GetCard_Normal]");
		}
		else if( mMonsterData.chara_rare == 4 )
		{
			SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject,"eff_ga_0001_00","Infinite").EnableHitSlow = false;
			scale_target = transform.Find("[owner@eff_ga_0001_00@GetCard_Normal@target@GetCard_Normal]");
		}
		else if( mMonsterData.chara_rare >= 5 )
		{
			SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject,"eff_ga_0002_00","Infinite").EnableHitSlow = false;
			scale_target = transform.Find("[owner@eff_ga_0002_00@GetCard_Normal@target@GetCard_Normal]");
		}
		//エフェクトのスケールを補正
		if(scale_target)
		{
			Transform parent = transform;
			Vector3 set_scale = scale_target.localScale;
			// Dividing by the scale of this transform and of every ancestor keeps the effect's
			// world scale at its original local scale; for example, local 1 under scales 2 and 2
			// becomes 0.25.
			while(parent != null)
			{
				//親の変形量を除外
				set_scale = new Vector3(set_scale.x * (1.0f / parent.localScale.x) , set_scale.y * (1.0f / parent.localScale.y)  , set_scale.z * (1.0f / parent.localScale.z)  );
				parent = parent.parent;
			}
			scale_target.localScale = set_scale;
		}
		
		// This runs last, so the loading state ends only after every element above has been filled
		// in.
		LoadBase.isLoading(false, this);
	}
}
