/*
 * Tints a character's card by the element's sequence action. Any action other than rest sets the
 * card widget to full white. Rest dims the card to 40% gray and hides the balloon object and its
 * children. All the work happens in a single pass of View, so isFinish reports done at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle active.
/// </summary>
public class SequenceHundleActive : ISequenceHundle {
	public SequenceHundleActive(MonoBehaviour from , UriElement item )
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
		ISequenceHundle.act seq = ISequenceHundle.getSeq( element );

		// Only rest takes the dimming path. Every other action value restores full colour,
		// including values that have nothing to do with activation.
		if ( seq != ISequenceHundle.act.rest ){
			active ( _target );
		}else{
			rest ( _target );
		}
		yield break;
	}

	private void active( GameObject tgt)
	{
		UIWidget _t = tgt.transform.FindChild("cardbase").gameObject.transform.FindChild("card").GetComponent<UIWidget> ();
		_t.color = new Color ( 1 , 1 , 1 , 1);


	}
	
	private void rest( GameObject tgt)
	{
		UIWidget _t = tgt.transform.FindChild("cardbase").gameObject.transform.FindChild("card").GetComponent<UIWidget> ();
		_t.color = new Color ( 0.4f , 0.4f , 0.4f , 1);
		GameObject _balloon = tgt.transform.FindChild ("balloon").gameObject;
		NGUITools.SetActiveChildren (_balloon,false);
		_balloon.SetActive(false);
	}
	
}
