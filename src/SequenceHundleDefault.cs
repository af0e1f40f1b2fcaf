/*
 * Does nothing at any step. postVALVORIA returns the handle itself, View ends without yielding,
 * and isFinish is always true, so an entry handled here completes at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle default.
/// </summary>
public class SequenceHundleDefault : ISequenceHundle {
	public SequenceHundleDefault(MonoBehaviour from , UriElement item )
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
		yield break;
	}
}
