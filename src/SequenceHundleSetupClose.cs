/*
 * Runs the closing setup under the mask. View calls toFadein with mask_actiontime (1.5 s) and
 * waits that long, then calls call_Sequence_Close. It then steps a TryLoop once per frame on a
 * progress condition. After that it calls toExit and sets moved, and isFinish follows moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sequence hundle setup close.
/// </summary>
public class SequenceHundleSetupClose : ISequenceHundle {
	public bool moved = false;
	public SequenceHundleSetupClose(MonoBehaviour from , UriElement item )
		:base(from , item  ){
	}

	/// <summary>
	/// Masks the actiontime.
	/// </summary>
	public static float mask_actiontime = 1.5f;
	public static float mask_actiontime2 = 0.2f;
	
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria )
	{
		return this;
	}
	public override void close ()
	{
	}
	
	public override bool isFinish()
	{
		return moved;
	}

	public override System.Collections.IEnumerator View()
	{
		Debug.Log ("Sequence . setup...{0}" , ISequenceHundle.getSeq( element ) );
		
		TryLoop loop = new TryLoop ();
		bool _tmp = LocationEntityBase<VSequence>.getInstance().isProgressFinish;
		// This count is taken before call_Sequence_Close so the loop condition can detect new
		// progress entries added after the call.
		int _before_count = LocationEntityBase<VSequence>.getInstance().ProgressList.Count;
		
		List< float > _fadetime = new List<float>();
		System.Action _execute = ()=>{ Debug.Log( "setup.callback.execute !" ); };
		System.Action _postact = ()=>{ Debug.Log( "setup.postact.execute !" ); };
		
		_fadetime = new List<float>(new float[]{ mask_actiontime , mask_actiontime2 });
		_execute += () => {
			call_Sequence_Close();
		};
		
		_postact += () => {
			ISequenceHundle.toExit();
		};
		
		//マス付き。
		ISequenceHundle.toFadein( _fadetime[0] );
		yield return new WaitForSeconds ( _fadetime [0]);
		_execute ();
		yield return true;
		// The condition holds when isProgressFinish is false and ProgressList holds more entries
		// than before. For example, if the list held 3 entries at the start, it needs 4 or more.
		loop.setMethod (() => {
			var _eend = !LocationEntityBase<VSequence>.getInstance ().isProgressFinish ;
			var _ecnt = (LocationEntityBase<VSequence>.getInstance ().ProgressList.Count) > _before_count;
			return _eend && _ecnt;
		});
		
		while (loop.Next()) {yield return true;}
		
		_postact ();
		moved = true;
	}
}
