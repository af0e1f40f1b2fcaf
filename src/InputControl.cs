/*
 * Forwards NGUI press and drag events on this object to PlInputSystem only while the battle main
 * step is INPUT_WAIT. It subscribes to BattleSystem main-step notifications through a callback
 * queued on the Quest and QuestMainMenu locations. Until the first notification arrives the flag
 * is false, so all input is dropped. The other event handlers receive their events and do nothing.
 */
using UnityEngine;

/// <summary>
/// 入力コントローラー
/// </summary>
public class InputControl : MonoBehaviour
{
	/* メンバ */
	private bool isInputWait;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	void Awake()
	{
		//クエストメインメニューがSkillmapにかわったら各キャラクターがポインターを取れるようにイベント追加
		Utility.LocationProgressQue(new ILocationEntity[]{LocationEntityBase<Quest>.getInstance(),LocationEntityBase<QuestMainMenu>.getInstance()}
		,()=>{
			SystemBase<BattleSystem>.Instance.AddMainStepChangeCaller(this,OnMainStepChange);
		});
	}
	
	//---------------------------------------------------
	// ステップ変更通知
	//---------------------------------------------------
	void OnMainStepChange(BattleSystem.eMSTEP step)
	{
		// If the step changes while a finger is down, the release is not forwarded, because the
		// guard in OnPress drops it.
		switch(step)
		{
			case BattleSystem.eMSTEP.INPUT_WAIT:
				//入力を受け付ける
				isInputWait = true;
				break;
			default:
				//入力を受け付けない
				isInputWait = false;
				break;
		}
	}
	
	//----------------------------------
	// マウスオーバー/アウト
	//----------------------------------
	void OnHover(bool isOver)
	{
	}
	
	//----------------------------------
	// プッシュダウン/プッシュアップ
	//----------------------------------
	void OnPress(bool isDown)
	{
		if( !isInputWait )
		{
			return;
		}
		// isDown is true on press and false on release, and both go through this same call.
		SystemBase<PlInputSystem>.Instance.ReqOnPress(isDown);
	}
	
	
	//----------------------------------
	// クリック
	//----------------------------------
	void OnClick()
	{
	}
	
	
	//----------------------------------
	// ダブルクリック
	//----------------------------------
	void OnDoubleClick()
	{
	}
	
	//----------------------------------
	// 選択
	//----------------------------------
	void OnSelect(bool selected)
	{
	}
	
	//----------------------------------
	// ドラッグ
	//----------------------------------
	void OnDrag(Vector2 delta)
	{
		if( !isInputWait )
		{
			return;
		}
		SystemBase<PlInputSystem>.Instance.ReqOnDrag(delta);
	}
	
	//----------------------------------
	// ドロップ
	//----------------------------------
	void OnDrop(GameObject drag)
	{
	}
	
	//----------------------------------
	// ツールヒント
	//----------------------------------
	void OnTooltip(bool show)
	{
	}
	
	//----------------------------------
	// スクロール
	//----------------------------------
	void OnScroll(float delta)
	{
	}
	
	//----------------------------------
	// キー入力
	//----------------------------------
	void OnKey(KeyCode key)
	{
	}
}
