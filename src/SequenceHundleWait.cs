/*
 * Pauses the sequence for element.seq_time seconds. View does nothing, and isFinish compares the
 * time elapsed since starttime against seq_time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle wait.
/// </summary>
public class SequenceHundleWait : ISequenceHundle {
	public SequenceHundleWait(MonoBehaviour from , UriElement item )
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
		Debug.Log ("waiting {0}/ {1}s" , Time.time - starttime , element.seq_time );
		// The comparison is strictly greater. For example, with starttime 10 and seq_time 2, it
		// turns true once Time.time passes 12.
		return ( ( Time.time - starttime) > element.seq_time );
	}

	public override System.Collections.IEnumerator View()
	{
		yield break;
	}
}
