/*
 * Runs the initial setup between two mask calls. View calls toFadein with mask_actiontime2 (0.2 s)
 * and waits that long, then calls call_Sequence_Initialize. It steps a TryLoop over the same
 * progress condition as the close handle. Finally it calls toFadeout with mask_actiontime (1.5 s)
 * and waits before setting moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sequence hundle setup initialize.
/// </summary>
public class SequenceHundleSetupInitialize : ISequenceHundle {
	public bool moved = false;
	public SequenceHundleSetupInitialize(MonoBehaviour from , UriElement item )
		:base(from , item  ){
	}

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
		int _before_count = LocationEntityBase<VSequence>.getInstance().ProgressList.Count;

		List< float > _fadetime = new List<float>();
		System.Action _execute = ()=>{ Debug.Log( "setup.callback.execute !" ); };
		System.Action _postact = ()=>{ Debug.Log( "setup.postact.execute !" ); };

		// The order matters here. Index 0 is the short time used before initializing and index 1
		// the long time used after it, the reverse of the close handle's list.
		_fadetime = new List<float>(new float[]{ mask_actiontime2 , mask_actiontime });

		_execute += () => {
			call_Sequence_Initialize();
		};

		_postact += () => {
		};

		ISequenceHundle.toFadein( _fadetime[0] );
		yield return new WaitForSeconds ( _fadetime [0]);
		_execute ();
		yield return true;
		// The condition is true when isProgressFinish is false and ProgressList has grown past its
		// count from the start. For example, it goes from 5 to at least 6.
		loop.setMethod (() => {
			var _eend = !LocationEntityBase<VSequence>.getInstance ().isProgressFinish ;
			var _ecnt = (LocationEntityBase<VSequence>.getInstance ().ProgressList.Count) > _before_count;
			return _eend && _ecnt;
		});
		while (loop.Next()) {yield return true;}
		_postact ();
		ISequenceHundle.toFadeout( _fadetime[1] );
		yield return new WaitForSeconds ( _fadetime [1]);
		moved = true;
	}
}
