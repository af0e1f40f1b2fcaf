using UnityEngine;

/// <summary>
/// Decorator of a story sequence's steps. Each element with a seq attribute becomes the current
/// sequence hundle (the one a screen tap reaches), and the loader waits for that step to finish
/// before it builds the next element.
/// </summary>
public class VALVORIASequence : VALVORIADefault
{
	public override ILoadPrefabsDecorator Ready(Transform _parent_transform, UriElement _element)
	{
		loadprefab.setCustomLimier(c => APEvent_VSequence_UI.sequencer != null && !APEvent_VSequence_UI.sequencer.isFinish());
		return base.Ready(_parent_transform, _element);
	}

	public override ILoadPrefabsDecorator Execute(GameObject _newpref)
	{
		base.Execute(_newpref);
		if (LoadPrefabs.isSequence(element)) {
			APEvent_VSequence_UI.sequencer = ISequenceHundle.factoryOfSequence(LocationEntityBase<VSequence>.getInstance(), element).postVALVORIA(this);
		}
		return this;
	}
}
