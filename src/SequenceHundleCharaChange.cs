using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle chara change.
/// Changes the picture of a story character: its "cardbase/card" sprite takes the name in
/// seq_value, for example another expression of the same character.
/// </summary>
public class SequenceHundleCharaChange : ISequenceHundle {
	public SequenceHundleCharaChange(MonoBehaviour from , UriElement item )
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
		if (_target != null) {
			UISprite _card = _target.transform.FindChild("cardbase").FindChild("card").GetComponent<UISprite>();
			_card.spriteName = element.seq_value;
		}
		yield break;
	}
}
