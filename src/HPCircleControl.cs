/*
 * Drives a circular HP gauge by sliding the horizontal texture offset of this renderer's material
 * every frame. The character is taken from the parent of the effect owner when the effect is
 * created. With mIsRedLife set, the gauge follows an HP snapshot that is refreshed only on battle
 * main-step changes, so it trails the live gauge.
 */
using UnityEngine;

/// <summary>
/// ＨＰゲージコントロール
/// </summary>
public class HPCircleControl : MonoBehaviour {
	
	/* メンバ */
	public bool mIsRedLife;
	private AppCharacter mChr;
	private Material mMat;
	private Vector2 mOrgTexOffset;
	private int mCurrentHp;
	
	public int CurrentHp{get{return mCurrentHp;}}

	//---------------------------------------------------
	// Use this for initialization
	//---------------------------------------------------
	void Awake()
	{
		SetUp();
	}
	
	void Start()
	{
	}
	
	//---------------------------------------------------
	// 毎フレーム実行される処理
	//---------------------------------------------------
	void Update()
	{
		UpdateGauge();
	}

	void OnEftCreate(GameObject owner)
	{
		mChr = owner.transform.parent.gameObject.GetComponent<AppCharacter>();
		if( mChr != null )
		{
			mCurrentHp = mChr.Status.HitPoint;
		}
	}
	
	void SetUp()
	{
		mMat = renderer.material;
		mOrgTexOffset = mMat.GetTextureOffset("_MainTex");
		
		//クエストメインメニューがSkillmapにかわったら各キャラクターがポインターを取れるようにイベント追加
		Utility.LocationProgressQue(new ILocationEntity[]{LocationEntityBase<Quest>.getInstance(),LocationEntityBase<QuestMainMenu>.getInstance()}
		,()=>{
			SystemBase<BattleSystem>.Instance.AddMainStepChangeCaller(this,OnMainStepChange);
		});
	}
	
	void UpdateGauge()
	{
		if(mChr == null )
		{
			return;
		}
		if(!mIsRedLife){
			// The offset runs from 0 at full HP to 0.5 at zero; for example, 30 of 100 HP gives (1
			// - 0.3) / 2 = 0.35, while the original vertical offset is kept.
			float tex_x = (1.0f - (float)mChr.Status.HitPoint / (float)mChr.Status.HitPointMax) / 2.0f;
			mMat.SetTextureOffset("_MainTex",new Vector2(tex_x,mOrgTexOffset.y));	
		}
		else{
			float tex_x = (1.0f - (float)mCurrentHp / (float)mChr.Status.HitPointMax) / 2.0f;
			mMat.SetTextureOffset("_MainTex",new Vector2(tex_x,mOrgTexOffset.y));	
		}
		
	}
	
	void OnMainStepChange(BattleSystem.eMSTEP step)
	{
		if(mChr == null )
		{
			return;
		}
		
		mCurrentHp = mChr.Status.HitPoint;
	}
}
