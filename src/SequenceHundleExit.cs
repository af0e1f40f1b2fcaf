/*
 * Ends the sequence. View calls the state-end routine, then queues a named action that lowers the
 * mask with zero duration, paired with a completion check. The handle itself reports finished at
 * once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle exit.
/// </summary>
public class SequenceHundleExit : ISequenceHundle {
	public SequenceHundleExit(MonoBehaviour from , UriElement item )
		:base(from , item  ){
	}

	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria )
	{
		return this;
	}
	public override void close ()
	{
	}
	
	public override bool isFinish()
	{
		return true;
	}

	public override System.Collections.IEnumerator View()
	{
		//フェードアウトと、Exit処理
		LLState_VSequence.callStateEnd ();//遷移以前に解放ロジックを呼び出す。

		string quename = "SequenceHundleExit.toFadeout";
		// This check turns true only when LocationEntityBase<VSequence>.getInstance() returns
		// null, that is, when no VSequence location instance exists.
		System.Func<bool> isFinish = new System.Func<bool>(()=>(LocationEntityBase<VSequence>.getInstance() == null ? true : false));

		System.Action e = new System.Action (()=>{
			Debug.Log( "call to {0}" , quename);
			SequenceHundleFade.OutMask( 0f );
		});
		QueboxCollection.createQueboxAndAddQue (quename, isFinish, e);
		yield break;
	}
}
