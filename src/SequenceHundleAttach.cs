using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle attach.
/// シーケンス処理のAttach関連の処理
/// </summary>
public class SequenceHundleAttach : ISequenceHundle {
	public SequenceHundleAttach(MonoBehaviour from , UriElement item )
		:base(from , item  ){
	}
	/// <summary>
	/// Registers the freshly instantiated prefab as a chara-category character so later steps can
	/// find it through getCharacter.
	/// </summary>
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria )
	{
		ISequenceHundle.setCharaceter( ISequenceHundle.chara_categ.chara, valvoria.element , valvoria.newpref );

		return this;
	}
	public override void close ()
	{
	}
	
	public override bool isFinish()
	{
		return true;
	}

	/// <summary>
	/// Attach does all its work in postVALVORIA; the view step has nothing to play and finishes at once.
	/// </summary>
	public override System.Collections.IEnumerator View()
	{
		yield break;
	}
}
