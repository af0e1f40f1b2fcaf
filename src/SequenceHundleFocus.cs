using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle focus.
/// Puts one story character in focus: its card is lit and the cards of all the other characters
/// are dimmed, as the active and rest steps do for one character.
/// </summary>
public class SequenceHundleFocus : ISequenceHundle {
	public SequenceHundleFocus(MonoBehaviour from , UriElement item )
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
		string _prefix = ISequenceHundle.chara_categ.chara.ToString() + "@";
		foreach (var chara in LocationEntityBase<VSequence>.getInstance().characters) {
			if (!chara.Key.StartsWith(_prefix) || chara.Value == null) {
				continue;
			}
			UIWidget _card = chara.Value.transform.FindChild("cardbase").FindChild("card").GetComponent<UIWidget>();
			_card.color = chara.Value == _target ? new Color(1, 1, 1, 1) : new Color(0.4f, 0.4f, 0.4f, 1);
		}
		yield break;
	}
}
