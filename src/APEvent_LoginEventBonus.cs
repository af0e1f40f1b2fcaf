/*
 * Runs the event login-bonus stamp claim with the same static-target pattern as the regular login
 * bonus, but the claim text also names the next target's stamps. Event_Call_GetBonus builds the
 * message and starts postStart, which attaches the loaded stamp prefab and after one second shows
 * a dialog. is_receive becomes true only when that dialog is submitted, and after that, closing
 * resets the state and requests the LLState_LoginBonus state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class APEvent_LoginEventBonus : AttachPrefabEvent_Base
{
	private static GameObject m_now_target;
	private static GameObject m_next_target;
	private static int m_number;
	/// <summary>
	/// Set only by the postStart dialog's submit action and cleared by InitTarget; it gates
	/// Event_Select_Close.
	/// </summary>
	private static bool is_receive = false;

	static string m_stamp_prefab_name = "UI_layout_login_stamp";

	static public void SetNowTarget(GameObject now, int number){
		m_now_target = now;
		m_number = number;
		// Passes the object to the LoginEventBonus location's SetTarget; number selects the
		// message in Messages.get.
		LocationEntityBase<LoginEventBonus>.getInstance().SetTarget( now );
	}

	static public void SetNextTarget(GameObject next = null){
		m_next_target = next;
	}

	static public GameObject GetNowTarget(){
		return m_now_target;
	}

	static public GameObject GetNextTarget(){
		return m_next_target;
	}

	private void InitTarget(){
		m_now_target = null;
		m_next_target = null;
		m_number = 0;
		is_receive = false;
	}

	static public void StaticEvent_Select_Close() {
		LocationEntityBase<LoginEventBonus>.getInstance().GetComponentInChildren<APEvent_LoginEventBonus>().Event_Select_Close();
	}

	// Event_Select_Close
	public void Event_Select_Close() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// A pending target makes close claim the stamp instead of leaving.
		if( null != m_now_target ){
			Event_Call_GetBonus();
		}else{
			if (!is_receive)
			{
				return;
			}

			// After the dialog was submitted, close clears all static state before requesting
			// LLState_LoginBonus as the next state.
			InitTarget();

			BackGroundFrame.next_state = (ILocationLoaderOnStateCallable)new LLState_LoginBonus();
		}
	}

	// 受け取る場合
	public void Event_Call_GetBonus(){
		Debug.Log("###### this is {0}", this);
		if( null == GetNowTarget()) return;
		if( is_receive ) return;

		string stamp_message = GetMessage(GetNowTarget());
		string next_stamp_message = GetMessage(GetNextTarget());
		// When there is no next target, or it has no stamp names, a fixed fallback text becomes
		// the second message argument.
		if (string.IsNullOrEmpty(next_stamp_message))
		{
			next_stamp_message = "何色のシートだ！！";
		}
		// The split text needs at least three comma-separated parts for the dialog in postStart.
		string[] texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, m_number, stamp_message, next_stamp_message).Split(',');
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine( postStart( GetNowTarget(), texts ) );

		// Clearing the target right after starting the coroutine makes repeated calls return
		// early.
		InitTarget();
	}

	/// <summary>
	/// Joins BonusData stamp names with newlines; empty when the object or its BonusData is
	/// missing.
	/// </summary>
	private string GetMessage(GameObject obj){
		string ret = string.Empty;

		if( null == obj ) return ret;
		BonusData data = obj.GetComponent<BonusData> ();
		if( null == data ) return ret;

		for (int i = 0; i < data.stamp_list.Count; i++) {
			if( 0 < i ) {
				ret = string.Format("{0}{1}", ret, "\n");
			}
			ret = string.Format("{0}{1}", ret, data.stamp_list[i].name);
		}
		return ret;
	}

	private IEnumerator postStart(GameObject obj, string[] info){

		var loader = new FactoryPrefabFromAssetBundle();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine( loader.loadAsync( "UI_LobbyMenu", m_stamp_prefab_name, true ) );
		TryLoop loop = new TryLoop().setMethod( ()=>{ return ! loader.isLoaded; });
		while( loop.Next() ) yield return true;
		loader.LoadAsyncResult.transform.parent = obj.transform;
		loader.LoadAsyncResult.transform.localPosition = Vector3.zero;
		obj.transform.GetChild(0).gameObject.transform.parent = loader.LoadAsyncResult.transform;
		loader.LoadAsyncResult.transform.GetChild(0).transform.localPosition = Vector3.zero;
		loader.LoadAsyncResult.transform.GetChild(0).gameObject.transform.localScale = Vector3.one;
		loader.LoadAsyncResult.transform.GetChild(0).gameObject.SetActive(true);

		// A single one-second pause with no sound comes before the dialog.
		yield return new WaitForSeconds(1.0f); // アニメーション待ち

		// 取得メッセージ表示
		Dictionary<DialogController.selector, DialogController.Customize> setting = new Dictionary<DialogController.selector, DialogController.Customize>();
		setting.Add(DialogController.selector.submit, new DialogController.Customize { text = info[2], action = () => {
			DialogController.setActive(false);
			// Setting received here means close stays a no-op until the dialog is submitted.
			is_receive = true;
			}
		});
		DialogController.setActive(info[0], info[1], setting);
	}
}
