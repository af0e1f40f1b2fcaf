using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle depth.
/// Moves a story character forward or back among the others: seq_value is added to the depth of
/// each of its widgets, as the UIWidget_Depth attribute does.
/// </summary>
public class SequenceHundleDepth : ISequenceHundle {
	public SequenceHundleDepth(MonoBehaviour from , UriElement item )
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
			int _add = int.Parse(element.seq_value);
			foreach (UIWidget widget in _target.GetComponentsInChildren<UIWidget>(true)) {
				widget.depth += _add;
			}
		}
		yield break;
	}
}
