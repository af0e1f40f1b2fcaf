/*
 * Toggles a flash on a character. The first View starts a ping-pong TweenAlpha toward
 * element.alpha over element.seq_time. The next View finds that tween enabled, snaps it to alpha 0
 * in one step and disables it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle flash.
/// </summary>
public class SequenceHundleFlash : ISequenceHundle {
	public SequenceHundleFlash(MonoBehaviour from , UriElement item )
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
		GameObject _target = ISequenceHundle.getCharacter( element );
		// A newly added tween is disabled so that the enabled check below treats it as idle and
		// starts the flash. isFinish is true at once, so the flash keeps running after this step.
		if (_target.GetComponent<TweenAlpha> () == null) {
			_target.AddComponent<TweenAlpha>();
			_target.GetComponent<TweenAlpha>().enabled=false;
		}
		if (!_target.GetComponent<TweenAlpha> ().enabled) {

			TweenAlpha tw = TweenAlpha.Begin (_target , element.seq_time , element.alpha );
			tw.style = UITweener.Style.PingPong;

		} else {

			TweenAlpha tw = TweenAlpha.Begin (_target , 0 , 0 );
			tw.style = UITweener.Style.Once;
			_target.GetComponent<TweenAlpha>().enabled=false;
		}
		yield break;
	}
}
