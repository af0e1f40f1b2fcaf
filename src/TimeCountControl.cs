/*
 * Shows a two-digit timer as sprites every frame. It reads the BattleSystem singleton: the fever
 * countdown while fever time is on, otherwise the game time limit. SetUp must first collect the
 * two digit sprites.
 */
using UnityEngine;

/**
 * UI用：タイム中乗（フィーバー時のタイム増殖用）コントローラー
 */
public class TimeCountControl : UIControllBase {
	private static readonly int	NumSize = 2;	//0～99の範囲

	private UISprite[]	mNumSprite;				// タイムの数字表示用

	protected override void awakeControll() {
		SetUp();
	}
	
	protected override void startControll() {
	}
	
	protected override void updateControll() {
		int	value = 0;
		if(   SystemBase<BattleSystem>.Instance.bFeverTime) {
			// The value is capped at 10^2 - 1 = 99, so 150 seconds shows as 99.
			value = Mathf.Min( (int)SystemBase<BattleSystem>.Instance.mFeverTimeCount, (int)Mathf.Pow(10, NumSize) - 1 );
		} else {
			value = Mathf.Min( (int)SystemBase<BattleSystem>.Instance.mGameTimeLimit, (int)Mathf.Pow(10, NumSize) - 1 );
		}

		
		// i=1 yields the tens digit and i=0 the ones digit, so 57 sets sprite 1 to "combo_5" and
		// sprite 0 to "combo_7".
		for( int i = NumSize-1; i >=0; --i ) {
			int	view_num = value % (int)Mathf.Pow(10, (i+1) );
				view_num = view_num / (int)Mathf.Pow(10, (i+0) );
			mNumSprite[i].gameObject.SetActive( true );
			mNumSprite[i].spriteName = string.Format( "combo_{0}", view_num );
		}

	}
	
	protected override void destroyControll() {
	}
	
	private void SetUp() {
		// タイム数字
		mNumSprite = new UISprite[] {
			  this.getWidget<UISprite>("multiple_num_01")	// スプライト：その他のと共通
			, this.getWidget<UISprite>("multiple_num_10")	// スプライト：その他のと共通
		};
	}

	private void UpdateGauge() {
	}

}
