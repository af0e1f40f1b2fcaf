/*
 * Plays a named on-screen caption (telop) by looking up its registered GameObject and running a
 * coroutine. The coroutine snaps the object to a start pose, tweens it to the local origin, holds
 * it there, tweens it back and then hides it. Callers register objects with Add before calling
 * Play. The tween settings are read under the name "Telop_" plus the caption name. The registry is
 * static, so every instance shares it, and destroying any instance empties it for all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

internal class ActionTelopDefault : MonoBehaviour,IActionTelop {
    /// <summary>
    /// Shared by all instances and keyed by caption name; calling Add again with an existing name
    /// replaces the earlier object.
    /// </summary>
    private static Dictionary<string, GameObject> telopObject = new Dictionary<string, GameObject>();
	private static readonly string telop_system_text_format = "{0}/{1} ターン";
	private static readonly string telop_systemname = "System";
	public  static readonly string telop_style_name = "Telop_{0}";

	private void OnDestroy()
	{
		telopObject.Clear();
	}

	public static void Reset()
	{
	}

	public static void Add( string name, GameObject target )
	{
		telopObject[name] = target;
	}

	public void Play( string name )
    {
        try {
            // A name that was never added throws KeyNotFoundException, which the catch below logs
            // without playing anything. For example, Play("GameOver") reads its settings under
            // "Telop_GameOver".
            StartCoroutine( CommonAnimation( telopObject[name], new AttackMenusetting_Getter( string.Format( telop_style_name, name ) ) ) );

        } catch(System.Exception  e) {
            Debug.LogError(e.ToString());
		}
    }
  
	// テロップの移動
	private IEnumerator CommonAnimation(GameObject t, AttackMenusetting_Getter setting, string info=null )
    {
		// If null was registered under this name, the coroutine ends without showing anything.
		if(t == null) yield break;
		
		t.SetActive(true);
		if(info!=null){
			UILabel label = t.GetComponentInChildren<UILabel>();
			if(label != null){
				label.text = info;
			}
		}

        // テロップ１個分の待機状態へ
		float initial_time = 0.01f;
		// Alpha tweens go to the first child UISprite; with no sprite, only position and scale are
		// tweened.
		UISprite alphaTarget = t.GetComponentInChildren<UISprite>();

		NGUIUtil_TweenController.Begin(new NGUIUtil_TweenController.Setting(){
			target =t,
			alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
			time	=initial_time,
			pos		=setting.tween_from_position,
			scale	=setting.tween_from_scale,
			alpha	=setting.tween_from_alpha
		}, "");

		yield return new WaitForSeconds (initial_time);

		// 動かす
		NGUIUtil_TweenController.Begin(new NGUIUtil_TweenController.Setting(){
			target =t,
			alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
			time	=setting.tween_movetime,
			pos		=Vector3.zero,
			easetypes	=new iTween.EaseType[]{ setting.tween_type }
		}, "");

		// Covers the move plus the hold time. For example, movetime 0.5 and start_waittime 1.0
		// give a 1.5 s wait, so the caption rests at the origin for 1.0 s.
		yield return new WaitForSeconds (setting.tween_movetime + setting.tween_start_waittime);

		// 見えなくしておく
		NGUIUtil_TweenController.Begin(new NGUIUtil_TweenController.Setting(){
			target =t,
			alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
			time	=setting.tween_start_waittime,
			pos		=setting.tween_from_position,
			scale	=setting.tween_from_scale,
			alpha	=setting.tween_from_alpha
		}, "");
		// The hide tween also lasts start_waittime, so this wait ends as the tween completes.
		yield return new WaitForSeconds (setting.tween_start_waittime);

		// Deactivating after the hide tween leaves the object inactive and back in its start pose,
		// ready to be played again.
		t.SetActive(false);
    }
}
