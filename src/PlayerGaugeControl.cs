/*
 * Drives the battle footer's player HP bar and fever bar from SystemBase<BattleSystem>.Instance
 * each frame. SetUp, run from awakeControll, finds the sliders, sprites, labels and Animators
 * under "footer/Player_gauge" and sets their starting values. updateControll then calls
 * UpdateGauge, then UpdateFeverStockAnim. Each bar has a foreground slider that jumps to the
 * current value and a back slider that waits, then eases down after it, leaving a trailing strip
 * on a loss. Fever points split into stocks of mFeverPointUse: the remainder fills the bar, and
 * the stock count picks its colour and drives the moon and fever_100 animators.
 */
using UnityEngine;
using System.Collections;

public class PlayerGaugeControl : UIControllBase
{
	Transform				mPlayerGaugeBase;
	UISlider				mHpGaugeFore;
	UISlider				mHpGaugeBack;
	Transform				mAlertPlayerGauge;
	UISprite				mHpGaugeForeAlert;
	UISprite				mHpGaugeBackAlert;
	UISlider				mFeverGaugeFore;
	UISlider				mFeverGaugeBack;
	UISprite				mFeverGaugeForeSprite;
	UISprite				mFeverGaugeBackSprite;
	UISprite				mFeverGaugeBackStock;

	/// <summary>
	/// Length in seconds of a back slider's drain; the move timers are capped here so the Lerp
	/// factor ends at 1.
	/// </summary>
	readonly float			PlayerGauge_MOVE_TIME = 0.7f;
	/// <summary>
	/// Delay before a back slider starts to drain; mWaitTime and mWaitFeverTime count down from it.
	/// </summary>
	readonly float			WAIT_TIME = 0.5f;
	/// <summary>
	/// Elapsed drain time for the HP back slider; static, so every instance of this class shares
	/// it. It resets to 0 whenever the back slider catches up.
	/// </summary>
	public static float		mGaugeMoveTime = 1f;
	public static float		mFeverGaugeMoveTime = 1f;
	float					mWaitTime;
	float					mWaitFeverTime;
	/// <summary>
	/// Stock count (capped at 4) from the previous fever update, used to spot a newly completed
	/// stock.
	/// </summary>
	int						mPrevFeverStock;

	UILabel					mHpLabel;
	UILabel					mFeverLabel;

	UnityEngine.Animator[] mAnimMoon = new UnityEngine.Animator[5];
	UnityEngine.Animator mAnimGauge;
	UnityEngine.Transform mMaxObj;

	/// <summary>
	/// Colours read from the five moon sprites in SetUp; index n tints the fever bar while n full
	/// stocks are held.
	/// </summary>
	Color32[] mMoonColor = new Color32[5];

	protected override void awakeControll()
	{
		SetUp();
	}

	protected override void startControll()
	{
		return;
	}

	protected override void updateControll()
	{
		UpdateGauge();
		UpdateFeverStockAnim();
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void destroyControll()
	{
		return;
	}

	private void SetUp()
	{
		//*******************************
		//	GameObjectObtainment Start
		//*******************************
		mPlayerGaugeBase	= transform.FindChild("footer/Player_gauge");
		if (mPlayerGaugeBase == null)
		{
			Debug.LogError("PlauerGaugeBase not found");
		}

		mPlayerGaugeBase.gameObject.SetActive(true);

		mHpGaugeFore		= mPlayerGaugeBase.FindChild("addition_gauge/addition").GetComponent<UISlider>();
		if (mHpGaugeFore == null)
		{
			Debug.LogError("Foreground not found");
		}

		mHpGaugeBack		= mPlayerGaugeBase.FindChild("addition_gauge/addition_02").GetComponent<UISlider>();
		if (mHpGaugeBack == null)
		{
			Debug.LogError("Background not found");
		}

		mAlertPlayerGauge	= mPlayerGaugeBase.FindChild("addition_gauge_alert");
		if (mAlertPlayerGauge == null)
		{
			Debug.LogError("AlertBase not found");
		}

		mHpGaugeForeAlert	= mAlertPlayerGauge.FindChild("addition_alert").GetComponent<UISprite>();
		if (mHpGaugeForeAlert == null)
		{
			Debug.LogError("AlertForeground not found");
		}

		mHpGaugeBackAlert	= mAlertPlayerGauge.FindChild("addition_02_alert").GetComponent<UISprite>();
		if (mHpGaugeBackAlert == null)
		{
			Debug.LogError("AlertBackground not found");
		}

		mFeverGaugeFore		= mPlayerGaugeBase.FindChild("fever_gauge_01/addition").GetComponent<UISlider>();
		if (mFeverGaugeFore == null)
		{
			Debug.LogError("Foreground not found");
		}
		else
		{
			mFeverGaugeForeSprite = mFeverGaugeFore.gameObject.GetComponent<UISprite>();
		}
		
		mFeverGaugeBack		= mPlayerGaugeBase.FindChild("fever_gauge_01/addition_02").GetComponent<UISlider>();
		if (mFeverGaugeBack == null)
		{
			Debug.LogError("Background not found");
		}
		else
		{
			mFeverGaugeBackSprite = mFeverGaugeBack.gameObject.GetComponent<UISprite>();
		}

		mFeverGaugeBackStock = mPlayerGaugeBase.FindChild("fever_gauge_01/gauge_full").GetComponent<UISprite>();
		if (mFeverGaugeBackStock == null)
		{
			Debug.LogError("BackgroundStock not found");
		}
		else
		{
			// The full-stock overlay starts hidden; UpdateFeverGaugeSlider shows it once a stock
			// is held.
			mFeverGaugeBackStock.gameObject.SetActive(false);
		}

		mHpLabel = mPlayerGaugeBase.FindChild("percent").GetComponent<UILabel>();
		if (!mHpLabel)
		{
			Debug.Log("percent not found");
		}

		mFeverLabel = mPlayerGaugeBase.FindChild("percent_fever").GetComponent<UILabel>();
		if (!mFeverLabel)
		{
			Debug.Log("percent_fever not found");
		}

		UnityEngine.Transform work;
		// Moons are named moon_01 to moon_05; each one's Animator and inner "moon" sprite colour
		// go to the same index.
		for (int i = 0; i < 5; i++)
		{
			work = mPlayerGaugeBase.FindChild("moon_icon/moon_0" + (i+1));
			if (work)
			{
				mAnimMoon[i] = work.GetComponent<UnityEngine.Animator>();
				mMoonColor[i] = work.FindChild("moon").GetComponent<UISprite>().color;
			}
		}

		work = mPlayerGaugeBase.FindChild("fever_100");
		if (work)
		{
			mAnimGauge = work.GetComponent<UnityEngine.Animator>();
		}

		mMaxObj = mPlayerGaugeBase.FindChild("moon_icon/MAX");
		if (!mMaxObj)
		{
			Debug.Log("max obj not found...");
		}

		//*******************************
		//	GameObjectObtainment End
		//*******************************

		//*******************************
		//	PropertySet Start
		//*******************************
		mHpGaugeFore.value = 1f;
		// Both HP bars start full and the fever bar empty, tinted with the first moon colour, and
		// both wait timers are armed.
		mHpGaugeBack.value = 1f;
		mFeverGaugeFore.value = 0f;
		mFeverGaugeBack.value = 0f;
		mHpGaugeForeAlert.fillAmount = 1f;
		mHpGaugeBackAlert.fillAmount = 1f;
		mFeverGaugeForeSprite.color = mMoonColor[0];
		mFeverGaugeBackSprite.color = mMoonColor[0];
		mWaitTime = WAIT_TIME;
		mWaitFeverTime = WAIT_TIME;
		//*******************************
		//	PropertySet End
		//*******************************
	}

	private void UpdateGauge()
	{
		if (mPlayerGaugeBase == null)
		{
			return;
		}

		UpdateHPGaugeSlider();
		UpdateFeverGaugeSlider();
	}

	private void UpdateHPGaugeSlider()
	{
		if (mHpGaugeFore == null)
		{
			return;
		}

		// Fill is current HP over max, truncated, then clamped to 0..1; 350 of 500 gives 0.7, and
		// the label reads "350/500".
		float updateValue = SystemBase<BattleSystem>.Instance.mPlayerHitPoint / SystemBase<BattleSystem>.Instance.mPlayerHitPointMax;
		updateValue = BattleSystem.RoundDown(updateValue);	// 少数点第3位以下を切り捨てる

		if (updateValue > 1f)
		{
			updateValue = 1f;
		}
		if (updateValue < 0f)
		{
			updateValue = 0f;
		}

		mHpGaugeFore.value = updateValue;

		mHpLabel.text = string.Format("{0}/{1}",SystemBase<BattleSystem>.Instance.mPlayerHitPoint,SystemBase<BattleSystem>.Instance.mPlayerHitPointMax);

		// While the back slider is higher, it waits WAIT_TIME, then each frame lerps from its
		// current value toward the foreground by mGaugeMoveTime / 0.7. The start point moves every
		// frame, so the strip eases in, and it lands exactly once the timer caps and the factor is
		// 1.
		float gageBackValue = mHpGaugeBack.value;
		gageBackValue = BattleSystem.RoundDown(gageBackValue);	// 少数点第3位以下を切り捨てる
		if (updateValue < gageBackValue)
		{
			mWaitTime -= UnityEngine.Time.deltaTime;
			if (mWaitTime > 0f)
			{
				return;
			}
			mHpGaugeBack.value = Mathf.Lerp(gageBackValue, updateValue, (mGaugeMoveTime / PlayerGauge_MOVE_TIME));
			mGaugeMoveTime += UnityEngine.Time.deltaTime;
			if (mGaugeMoveTime >= PlayerGauge_MOVE_TIME)
			{
				mGaugeMoveTime = PlayerGauge_MOVE_TIME;
			}
		}
		else
		{
			// Foreground at or above the back (a heal or no change): the back snaps to it and both
			// timers reset for the next loss.
			mHpGaugeBack.value = updateValue;
			mGaugeMoveTime = 0f;
			mWaitTime = WAIT_TIME;
		}

		// 割合計算
		if (SystemBase<BattleSystem>.Instance.mPlayerHitPoint <= (SystemBase<BattleSystem>.Instance.mPlayerHitPointMax * 0.2f))
		{
			// Reached at 20% of max or less, e.g. 100 HP of 500; the overlay is only switched on
			// if it is not already active.
			if (!mAlertPlayerGauge.gameObject.activeSelf)
			{
				mAlertPlayerGauge.gameObject.SetActive(true);
			}
		}
		else
		{
			mAlertPlayerGauge.gameObject.SetActive(false);
		}

		if (mAlertPlayerGauge.gameObject.activeSelf)
		{
			// While the alert overlay shows, its fills mirror the foreground and this frame's
			// truncated back value.
			mHpGaugeForeAlert.fillAmount = updateValue;
			mHpGaugeBackAlert.fillAmount = gageBackValue;
		}
	}

	private void UpdateFeverGaugeSlider()
	{
		if (mFeverGaugeFore == null)
		{
			return;
		}

		int nowFeverGetPoint = SystemBase<BattleSystem>.Instance.mFeverPoint;

		// With at least one stock, gauge_full shows, tinted one tier below the stock count. With
		// mFeverPointUse 100, 250 points gives mMoonColor[1]; reaching mFeverPointMax gives
		// mMoonColor[4].
		if (nowFeverGetPoint >= SystemBase<BattleSystem>.Instance.mFeverPointUse)
		{
			// フェバー可能なとき
			if (!mFeverGaugeBackStock.gameObject.activeSelf)
			{
				mFeverGaugeBackStock.gameObject.SetActive(true);
			}
			if (nowFeverGetPoint >= SystemBase<BattleSystem>.Instance.mFeverPointMax)
			{
				mFeverGaugeBackStock.color = mMoonColor[4];
			}
			else if (nowFeverGetPoint >= (SystemBase<BattleSystem>.Instance.mFeverPointUse * 4))
			{
				mFeverGaugeBackStock.color = mMoonColor[3];
			}
			else if (nowFeverGetPoint >= (SystemBase<BattleSystem>.Instance.mFeverPointUse * 3))
			{
				mFeverGaugeBackStock.color = mMoonColor[2];
			}
			else if (nowFeverGetPoint >= (SystemBase<BattleSystem>.Instance.mFeverPointUse * 2))
			{
				mFeverGaugeBackStock.color = mMoonColor[1];
			}
			else
			{
				mFeverGaugeBackStock.color = mMoonColor[0];
			}
		}
		else if (mFeverGaugeBackStock.gameObject.activeSelf)
		{
			mFeverGaugeBackStock.gameObject.SetActive(false);
		}

		// The remainder fills the bar and the quotient, capped at 4, picks the colour: 250 points
		// with mFeverPointUse 100 gives gageNum 50, colorIndex 2 and a half-full bar.
		int gageNum = nowFeverGetPoint % SystemBase<BattleSystem>.Instance.mFeverPointUse;
		int colorIndex = nowFeverGetPoint / SystemBase<BattleSystem>.Instance.mFeverPointUse;
		if (colorIndex >= 4)
		{
			colorIndex = 4;
		}
		float updateValue = (float)gageNum / (float)SystemBase<BattleSystem>.Instance.mFeverPointUse;
		updateValue = BattleSystem.RoundDown(updateValue);	// 少数点第3位以下を切り捨てる
		if (updateValue >= 1f)
		{
			updateValue = 1f;
		}
		if (updateValue <= 0f)
		{
			updateValue = 0f;
		}
		mFeverGaugeFore.value = updateValue;
		
		float gaugeBackValue = mFeverGaugeBack.value;
		// On an empty bar or a just-completed stock, the back slider starts at 0, so the previous
		// stock's fill does not drain over the new one.
		if ((updateValue == 0f) || (colorIndex > mPrevFeverStock))
		{
			gaugeBackValue = 0f;
		}
		else
		{
			gaugeBackValue = BattleSystem.RoundDown(gaugeBackValue);	// 少数点第3位以下を切り捨てる
		}
		mPrevFeverStock = colorIndex;

		// Same wait-then-ease drain as the HP bar, with its own timers.
		if (updateValue < gaugeBackValue)
		{
			mWaitFeverTime -= UnityEngine.Time.deltaTime;
			if (mWaitFeverTime > 0f)
			{
				return;
			}
			mFeverGaugeBack.value = Mathf.Lerp(gaugeBackValue, updateValue, (mFeverGaugeMoveTime / PlayerGauge_MOVE_TIME));
			mFeverGaugeMoveTime += UnityEngine.Time.deltaTime;
			if (mFeverGaugeMoveTime >= PlayerGauge_MOVE_TIME)
			{
				mFeverGaugeMoveTime = PlayerGauge_MOVE_TIME;
			}
		}
		else
		{
			mFeverGaugeBack.value = updateValue;
			mFeverGaugeMoveTime = 0f;
			mWaitFeverTime = WAIT_TIME;
		}

		// 色
		mFeverGaugeForeSprite.color = mMoonColor[colorIndex];
		mFeverGaugeBackSprite.color = mMoonColor[colorIndex];

		//text
		if (colorIndex >= 1 &&
			gageNum == 0)
		{
			// At an exact multiple the remainder is 0, so the label shows a full stock instead:
			// 200 points with mFeverPointUse 100 reads "100/100", not "0/100".
			gageNum = SystemBase<BattleSystem>.Instance.mFeverPointUse;
		}
		mFeverLabel.text = string.Format("{0}/{1}", gageNum, SystemBase<BattleSystem>.Instance.mFeverPointUse);

		// アニメーション処理
		UnityEngine.AnimatorStateInfo stateInfo = mAnimGauge.GetCurrentAnimatorStateInfo(0);
		if (stateInfo.IsName("Base Layer.UI_fever_gauge_100_nomal"))
		{
			if (nowFeverGetPoint >= SystemBase<BattleSystem>.Instance.mFeverPointUse)
			{
				mAnimGauge.SetBool("out", false);
				mAnimGauge.SetBool("grayout", false);
				mAnimGauge.SetBool("active", false);
				mAnimGauge.SetBool("in", true);
			}
		}
		else if (stateInfo.IsName("Base Layer.UI_fever_gauge_100_in"))
		{
			mAnimGauge.SetBool("in", false);
		}
		else if (stateInfo.IsName("Base Layer.UI_fever_gauge_100_loop"))
		{
			if (SystemBase<BattleSystem>.Instance.mFlgExecACSkill)
			{
				mAnimGauge.SetBool("active", false);
				mAnimGauge.SetBool("grayout", true);
			}

			if (nowFeverGetPoint < SystemBase<BattleSystem>.Instance.mFeverPointUse)
			{
				mAnimGauge.SetBool("out", true);
				// Returning here skips this frame's MAX icon update.
				return;
			}
		}
		else if (stateInfo.IsName("Base Layer.UI_fever_gauge_100_grayout"))
		{
			if (nowFeverGetPoint < SystemBase<BattleSystem>.Instance.mFeverPointUse)
			{
				mAnimGauge.SetBool("out", true);
				return;
			}
			if (!SystemBase<BattleSystem>.Instance.mFlgExecACSkill)
			{
				mAnimGauge.SetBool("grayout", false);
				mAnimGauge.SetBool("active", true);
			}
		}
		
		// The MAX icon shows only while points reach mFeverPointMax.
		if (nowFeverGetPoint >= SystemBase<BattleSystem>.Instance.mFeverPointMax)
		{
			mMaxObj.gameObject.SetActive(true);
		}
		else
		{
			mMaxObj.gameObject.SetActive(false);
		}
	}

	private void UpdateFeverStockAnim()
	{
		int nowFeverGetPoint = SystemBase<BattleSystem>.Instance.mFeverPoint;
		// Capped at 5, so every moon can count as held; moons below colorIndex are held stocks.
		int colorIndex = nowFeverGetPoint / SystemBase<BattleSystem>.Instance.mFeverPointUse;
		if (colorIndex > 5)
		{
			colorIndex = 5;
		}

		// Each held moon gets its bools set from its current state: "in" sets its flag, active
		// clears it, active_out and out clear theirs, and loop is left alone.
		for (int i = 0; i < colorIndex; i++)
		{
			UnityEngine.AnimatorStateInfo stateInfo = mAnimMoon[i].GetCurrentAnimatorStateInfo(0);
			if (stateInfo.IsName("Base Layer.UI_moon_in"))
			{
				mAnimMoon[i].SetBool("in", true);
			}
			else if (stateInfo.IsName("Base Layer.UI_moon_active"))
			{
				mAnimMoon[i].SetBool("in", false);
			}
			else if (stateInfo.IsName("Base Layer.UI_moon_loop"))
			{
				continue;
			}
			else if (stateInfo.IsName("Base Layer.UI_moon_active_out"))
			{
				mAnimMoon[i].SetBool("active_out", false);
			}
			else if (stateInfo.IsName("Base Layer.UI_moon_out"))
			{
				mAnimMoon[i].SetBool("out", false);
			}
		}

		// Moons from index 4 down to colorIndex are not held, and any still looping is played out.
		// The highest one found uses active_out when mFlgReqFeverStockAnim is set and clears the
		// flag, so the rest use out; dropping from 3 stocks to 1 sends index 2 to active_out and
		// index 1 to out.
		for (int i = 4; i >= colorIndex; i--)
		{
			if (mAnimMoon[i].GetCurrentAnimatorStateInfo(0).IsName("Base Layer.UI_moon_loop"))
			{
				if (SystemBase<BattleSystem>.Instance.mFlgReqFeverStockAnim)
				{
					mAnimMoon[i].Play("Base Layer.UI_moon_active_out");
					SystemBase<BattleSystem>.Instance.mFlgReqFeverStockAnim = false;
				}
				else
				{
					mAnimMoon[i].Play("Base Layer.UI_moon_out");
				}
			}
		}
	}
	
	IEnumerator UpdateHpGaugeBack()
	{
		yield break;
	}
}
