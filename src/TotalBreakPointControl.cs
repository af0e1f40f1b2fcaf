/*
 * Tracks the total break points dealt and animates each addition. startControll passes the
 * registration of OnAddBreakPoint with BattleInfoManager to Utility.LocationProgressQue. Each
 * callback restarts AnimAdd, which raises a running target and eases the current value toward it
 * over BattleInfoManager.AddDelay, while the AnimState property fires the matching Animator
 * trigger.
 */
using System.Collections;
using UnityEngine;

/**
 * 総与ダメ表示
 */
public class TotalBreakPointControl : UIControllBase {

	enum eAnm {
		NONE,
		IN,
		OUT,
		ADD,
	};

	/** UIオブジェクト */
	private GameObject mUIObj;
	/** アニメーター */
	private Animator mAnim;
	/** 現在のアニメーション */
	private eAnm mAnimState;
	/** 現在のブレイクポイント数 */
	private int mCurrentBreakPoint;
	/** 増減後のブレイクポイント */
	private int mTargetBreakPoint;
	/** 数字UI */
  	private UILabel mNumber;
  	
  	/// <summary>
  	/// Indexed by eAnm, so NONE has no animator parameter and is skipped when clearing.
  	/// </summary>
  	private string[] anmName = new string[]{
  		null,
  		"in",
  		"out",
  		"addition",
  	};
  	
  	/** アニメーション変更 */
  	private eAnm AnimState {
  		get { return mAnimState; }
  		set {
  			// Setting the current state again does nothing, so no trigger is refired.
  			if (mAnimState == value) {
  				return;
  			}
  			ClearAnimState();
  			mAnimState = value;
  			mAnim.SetTrigger(anmName[(int)value]);
  		}
  	}
  	private void ClearAnimState() {
  		mAnimState = eAnm.NONE;
  		for (int i = 0; i < anmName.Length; ++i) {
  			if (anmName[i] == null) {
  				continue;
  			}
  			mAnim.SetBool(anmName[i], false);
  		}
  	}

	/**
	 * 初期化
	 */
	protected override void awakeControll() {
		LPDNGUI.UIPanelStatic( LoadUri.getRootTransform(transform).gameObject, false );
	}

	protected override void startControll() {
		System.Action action = delegate() {
			SystemBase<BattleInfoManager>.Instance.SetAddBreakPointCB(gameObject, OnAddBreakPoint);
		};
		Utility.LocationProgressQue(
			new ILocationEntity[]{ Quest.getInstance(), QuestMainMenu.getInstance()},
			action
		);
	}

	protected override void updateControll() {
		if (mUIObj == null) {
			return;
		}
	}

	protected override void destroyControll() {
	}

	public void InitSetting( VALVORIASendMessageTelegram args ) {
	}


  
  	/**
  	 * ブレイクポイント追加
  	 */
  	public void OnAddBreakPoint( int point ) {
  		// A new addition cancels any easing in progress, but the target keeps the earlier sums.
  		StopAllCoroutines();
  		StartCoroutine(AnimAdd(point));
  	}
  	
  	private IEnumerator AnimAdd( int point ) {
  		if (AnimState != eAnm.OUT) {
  			// Clearing first resets mAnimState to NONE, so the setter fires "addition" even if ADD
  			// was already current. While OUT plays, the value changes without animation.
  			ClearAnimState();
  			AnimState = eAnm.ADD;
  		}
  		mTargetBreakPoint += point;
  		
  		float time = BattleInfoManager.AddDelay;
  		while (time >= 0.0001f) {
  			yield return new WaitForEndOfFrame();
  			
  			time = Mathf.Max(time - Time.deltaTime, 0);
            if( time <= 0.0001f ){
				mCurrentBreakPoint = mTargetBreakPoint;                
            }else{                
				// Each frame moves the value by the elapsed fraction of the delay, truncated to
				// int. With current 100, target 200 and half the delay left, it becomes 150, and
				// the last frame snaps to the target.
				mCurrentBreakPoint = (int)Mathf.Lerp(mCurrentBreakPoint, mTargetBreakPoint, 1 - (time / BattleInfoManager.AddDelay));
            }
  		}
  	}
}
