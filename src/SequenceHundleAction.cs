/*
 * Plays one tween on a step's character and finishes when the tween calls back. View adds an
 * AttachSequenceHundle component to the target and chains a flag setter onto its callback. The
 * tween controller gets that component's method name to call when the tween ends, which sets moved
 * so isFinish turns true.
 */
using UnityEngine;
using System;
using System.Collections;


public class AttachSequenceHundle:MonoBehaviour
{
	/// <summary>
	/// iTweenアニメーション終了時に呼ばれるメソッドの名前。
	/// </summary>
	public static readonly string callback_methodname = "setMovindFromAnime";
	private static Action abk;
	/// <summary>
	/// コールバックを保持する
	/// </summary>
	public Action callback=()=>{};
	/// <summary>
	/// iTweenアニメーション終了時に、呼ばれるメソッド。
	/// callbackを実行するのみ。
	/// </summary>
	public void setMovindFromAnime ()
	{
		Debug.Log("call setMovindFromAnime");
		callback();
	}
	
}


public class SequenceHundleAction : ISequenceHundle
{
	public bool moved;
	public SequenceHundleAction(UnityEngine.MonoBehaviour from,UriElement item) : base(from,item)
	{

	}
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria)
	{
		return this;
	}
	public override void close()
	{}
	public override bool isFinish()
	{
		return moved;
	}
	
	public override IEnumerator View()
	{
		var _target = ISequenceHundle.getCharacter(element);
			
		// When no character is found no tween starts, and isFinish stays false.
		if (_target != null) {
			var action_hundler = _target.AddComponent<AttachSequenceHundle>();
			// += keeps the empty default delegate in the chain, so callback is never null.
			action_hundler.callback += ()=>{this.moved=true;};

			//PUTしたアニメに対して、アタッチ、パラメータ指定
			NGUIUtil_TweenController.Begin (new NGUIUtil_TweenController.Setting()
				{
					time = element.seq_time,
					scale = element.scale,
					pos = element.position,
					//回転させない
					target = _target,
					alpha_target = _target,
					alpha = element.alpha,
					//アニメの動きを指定
					easetypes = new iTween.EaseType[]{iTween.EaseType.easeInOutQuart}
				},AttachSequenceHundle.callback_methodname);
		}
			yield break;
	}
}
