using UnityEngine;

/// <summary>
/// Effect_ UVスクロール.
/// エフェクトのテクスチャの回転用
/// </summary>
public class EffectUVScroll : MonoBehaviour {

	/// <summary>
	/// x軸のスピード.
	/// </summary>
	public float scrollSpeedX;
	/// <summary>
	/// y軸のスピード
	/// </summary>
	public float	scrollSpeedY;
	/// <summary>
	/// 経過時間.
	/// </summary>
	public float	timeCount;
	
	/// <summary>
	/// ヒットスロー有効.
	/// </summary>
	public	bool	isEnableHitSlow = true;
	
	/// <summary>
	/// Update.
	/// </summary>
	void FixedUpdate () {
		float hitSlowRate = 1.0f;
		// ヒットスロー率の取得.
		if(SystemBase<BattleSystem>.Instance && isEnableHitSlow){
			hitSlowRate = SystemBase<BattleSystem>.Instance.getHitSlowRate();		
		}
		
		// Scaled by the battle hit-slow rate; the rate stays 1 with no BattleSystem or with
		// isEnableHitSlow off. Inside FixedUpdate, deltaTime is the fixed step.
		timeCount += Time.deltaTime * hitSlowRate;
		
		// Wraps to 0 long before float max, so timeCount times a speed of up to 10 stays finite.
		timeCount = (timeCount>3.4028235e+37f) ? 0 : timeCount;
		
		// % keeps the sign, so negative speeds give offsets in (-1, 0]; 2.5 s at speed 0.3 gives
		// 0.75.
		float x = (timeCount * scrollSpeedX) % 1.0f;
		float y = (timeCount * scrollSpeedY) % 1.0f;
	
		// Accessing material gives this renderer its own material instance.
		renderer.material.mainTextureOffset = new Vector2 (x, y);
	}
}
