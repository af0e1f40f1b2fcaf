/*
 * Raises or lowers the screen mask over element.seq_time and reports completion through a
 * callback. View adds an AttachSequenceHundle to the VSequence location object and subscribes a
 * lambda that sets moved. It then passes that component's callback method as an EventDelegate to
 * OneTimeMaskManager, and isFinish stays false until the callback fires. The static OutMask and
 * InMask helpers are also called directly by other handles, such as the exit handle, and are keyed
 * on this type.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sequence hundle fade.
/// </summary>
public class SequenceHundleFade : ISequenceHundle {
	public bool moved=false;
	public SequenceHundleFade(MonoBehaviour from , UriElement item )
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
		GameObject _target = LocationEntityBase<VSequence>.getInstance().gameObject;
		AttachSequenceHundle action_hundler = _target.AddComponent<AttachSequenceHundle> ();
		action_hundler.callback += ()=>{ this.moved = true;};
		
		EventDelegate setevent = new EventDelegate (action_hundler , AttachSequenceHundle.callback_methodname);

		Debug.Log ("set mask ...{0}" ,element.seq);
		ISequenceHundle.act seq = ISequenceHundle.getSeq( element );

		// Only fadeout lowers the mask. Any other action value raises it.
		if ( seq != ISequenceHundle.act.fadeout ){
			InMask(element.seq_time, setevent);
		}else{
			OutMask(element.seq_time, setevent);
		}

		yield break;
	}

	/// <summary>
	/// アウトマスク
	/// 必ず幕を下ろしましょう
	/// </summary>
	/// <param name="time">time.</param>
	/// <param name="setevent">Setevent.</param>
	public static void OutMask( float time = 0 , EventDelegate setevent = null )
	{
		OneTimeMaskManager.OutMask (typeof(SequenceHundleFade), time, setevent);
	}

	/// <summary>
	/// インマスク
	/// 基本的に幕は基本的に上がった状態になっている。よってインマスクは他所等で呼ばれていることを想定しない。
	/// OutMaskしたときにまれにインマスクが呼び出されたかのように見えるケースがある。
	/// </summary>
	/// <param name="time">time.</param>
	/// <param name="setevent">Setevent.</param>
	public static void InMask( float time = 0 , EventDelegate setevent = null )
	{
		OneTimeMaskManager.InMask (typeof(SequenceHundleFade), time, setevent);
	}

}
