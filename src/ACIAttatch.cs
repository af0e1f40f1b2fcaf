using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UIオブジェクトにアタッチする演出
/// </summary>
class ACIAttatch : ActionCoroutineInprementBase<ACIAttatch>
{
	/// <summary>
	/// アタッチコントローラ
	/// </summary>
	protected static GameObject target = null;
	/// <summary>
	/// オブジェクトの初期位置
	/// </summary>
	protected Vector3 initial_position;
	
	protected override IEnumerator ActionOfWait()
	{
		// do not use.
		yield break;
	}
	
	/// <summary>
	/// Entering runs the pre and post steps, then removes this component, ending the attachment.
	/// </summary>
	protected override IEnumerator ActionOfIn()
	{
		// 事前処理
		preAction();
		// 事後処理
		postAction();
		// アタッチ状態を解除
		Destroy(this);

		yield break;
	}
	
	/// <summary>
	/// Out and reset only signal the pre and post steps, leaving the component in place.
	/// </summary>
	protected override IEnumerator ActionOfOut()
	{
		// 事前処理
		preAction();
		// 事後処理
		postAction();
		
		yield break;
	}

	protected override IEnumerator ActionOfReset()
	{
		// 事前処理
		preAction();
		// 事後処理
		postAction();
		yield break;
	}

}
