/*
 * Shakes a character through NGUIUtil_TweenController with an easeInOutQuart ease. Completion
 * arrives through an AttachSequenceHundle callback that sets moved.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle shake.
/// </summary>
public class SequenceHundleShake: ISequenceHundle {
	public bool moved=false;
	public SequenceHundleShake(MonoBehaviour from , UriElement item )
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
		return moved;
	}

	public override System.Collections.IEnumerator View()
	{
		GameObject _target = ISequenceHundle.getCharacter( element );

		// If no character is found, nothing is attached and this handle never sets moved.
		if (_target != null) {
			AttachSequenceHundle shake_hundler = _target.AddComponent<AttachSequenceHundle> ();
			shake_hundler.callback += ()=>{moved = true;};

			// element.position is divided by 100 before it is passed on. For example, (50,0,0)
			// becomes (0.5,0,0).
			NGUIUtil_TweenController.BeginShake (new NGUIUtil_TweenController.Setting () {
				time = element.seq_time,
				scale = element.scale,
				pos = element.position / 100,
				target = _target,
				easetypes = new iTween.EaseType[]{ iTween.EaseType.easeInOutQuart },
			}, AttachSequenceHundle.callback_methodname);
		}

		yield break;
	}
}
