/*
 * Drives the login-bonus stamp screen through static state that every instance shares.
 * SetNowTarget records which stamp object to claim and its message number. Event_Call_GetBonus
 * turns that into a coroutine that loads and attaches the stamp prefab, then shows a dialog whose
 * submit checks for an extra event bonus. Closing the screen first claims a pending stamp, and
 * only leaves for the lobby once both is_receive and is_bonus have been set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class APEvent_LoginBonus : AttachPrefabEvent_Base
{
	/// <summary>
	/// Static, so a target set through SetNowTarget is seen by whichever instance handles the close
	/// or claim event.
	/// </summary>
	private static GameObject m_now_target;
	private static GameObject m_next_target;
	private static int m_number;
	/// <summary>
	/// Set true by postStart after the stamp animation delay, and cleared by InitTarget.
	/// </summary>
	private static bool is_receive = false;
	private static GameObject mParent;
	// ロード管理
	private LoadJsons_GetEventLoginBonus jsons;
	/// <summary>
	/// Set true by GetEventLoginBonus, either at once or when its prize dialog is submitted;
	/// together with is_receive it gates leaving the screen.
	/// </summary>
	private static bool is_bonus;

	static string m_stamp_prefab_name = "UI_layout_login_stamp";

	/// <summary>
	/// Also passes the object to the LoginBonus location's SetTarget; number is later handed to
	/// Messages.get when the claim text is built.
	/// </summary>
	static public void SetNowTarget(GameObject now, int number){
		m_now_target = now;
		m_number = number;
		LocationEntityBase<LoginBonus>.getInstance().SetTarget( now );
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

	/// <summary>
	/// Resets every static flag, so after a claim both is_receive and is_bonus stay false until the
	/// coroutine and the bonus dialog set them again.
	/// </summary>
	private void InitTarget(){
		m_now_target = null;
		m_next_target = null;
		m_number = 0;
		is_receive = false;
		jsons = null;
		is_bonus = false;
	}

	static public void StaticEvent_Select_Close() {
		// Routes a static call to the APEvent_LoginBonus found under the LoginBonus location
		// instance.
		LocationEntityBase<LoginBonus>.getInstance().GetComponentInChildren<APEvent_LoginBonus>().Event_Select_Close();
	}

	// Event_Select_Close
	public void Event_Select_Close() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// A pending target means the stamp has not been claimed yet, so closing claims it instead
		// of leaving.
		if( null != m_now_target ){
			Event_Call_GetBonus();
		}else{
			// Without a target, close does nothing until the stamp animation has finished and the
			// bonus step has completed.
			if (!is_receive)
			{
				return;
			}
			if( !is_bonus ){
				return;
			}

			InitTarget();

			BackGroundFrame.setViewNotice(false);
			BackGroundFrame.next_state = (ILocationLoaderOnStateCallable)new LLState_Lobby();
		}
	}

	// 受け取る場合
	public void Event_Call_GetBonus(){
		Debug.Log("###### this is {0}", this);
		// InitTarget below clears the target, so a second call before a new SetNowTarget returns
		// here.
		if( null == GetNowTarget()) return;
		if( is_receive ) return;

		if( null != mParent ){
			NGUITools.SetLayer( mParent.gameObject, LayerMask.NameToLayer("UINGUI") );
		}
		string stamp_message = GetMessage(GetNowTarget());
		// The message is split on commas and postStart reads parts 0 to 2, so the text needs at
		// least three parts.
		string[] texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, m_number, stamp_message).Split(',');
		// GetNowTarget is read here because InitTarget clears it right after the coroutine starts
		// on the BackGroundFrame instance.
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine( postStart( GetNowTarget(), texts ) );

		InitTarget();
	}

	/// <summary>
	/// Joins the names in the object's BonusData stamp_list with newlines, e.g. names A and B give
	/// "A\nB"; a null object, missing BonusData or empty list gives an empty string.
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
		// The loop keeps yielding one frame at a time while its condition, that the prefab is not
		// loaded yet, holds.
		TryLoop loop = new TryLoop().setMethod( ()=>{ return ! loader.isLoaded; });
		while( loop.Next() ) yield return true;
		// Places the loaded prefab under the target at its origin, then moves the target's first
		// child under the prefab and resets and shows the prefab's first child.
		loader.LoadAsyncResult.transform.parent = obj.transform;
		loader.LoadAsyncResult.transform.localPosition = Vector3.zero;
		obj.transform.GetChild(0).gameObject.transform.parent = loader.LoadAsyncResult.transform;
		loader.LoadAsyncResult.transform.GetChild(0).transform.localPosition = Vector3.zero;
		loader.LoadAsyncResult.transform.GetChild(0).gameObject.transform.localScale = Vector3.one;
		loader.LoadAsyncResult.transform.GetChild(0).gameObject.SetActive(true);

		// The total wait is 1.0 s, with the bonus sound played at 0.3 s.
		yield return new WaitForSeconds(0.3f); // アニメーション待ち
		SystemBase<AudioManager2>.Instance.ReqSE( "se_login_bonus");
		yield return new WaitForSeconds(0.7f); // アニメーション待ち

		// Received is marked before the dialog opens; Event_Select_Close can leave once is_bonus
		// is set as well.
		is_receive = true;

		// 取得メッセージ表示
		Dictionary<DialogController.selector, DialogController.Customize> setting = new Dictionary<DialogController.selector, DialogController.Customize>();
		// Submitting closes the dialog and moves on to the event bonus check.
		setting.Add(DialogController.selector.submit, new DialogController.Customize { text = info[2], action = () => {
				DialogController.setActive(false);
				GetEventLoginBonus();
			}
		});
		DialogController.setActive(info[0], info[1], setting);
	}

	// 親登録
	private void SetParent(){
		mParent = gameObject;
	}

	private void GetEventLoginBonus(){
		// Only data_status 0 takes the success path; any other status falls through to setting
		// is_bonus.
		if((ILoadJsonUserDefault<JsonData_GetEventLoginBonus>.GetInstance() as LoadJsons_GetEventLoginBonus).data_status == 0){			// 成功
			LoginBonusSeet seet = LoadJsons_GetEventLoginBonus.GetLoginBonusData(0);
			if( seet == null ){
			}else if( 0 < seet.now_stamp_number ){
				if(seet.now_stamp_number-1 < seet.bonus_prize_list.Length){
					string[] texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_LoginEventBonus.Event_Call_GetBonus", seet.bonus_prize_list[seet.now_stamp_number-1].name).Split(',');
					// 取得メッセージ表示
					Dictionary<DialogController.selector, DialogController.Customize> setting = new Dictionary<DialogController.selector, DialogController.Customize>();
					setting.Add(DialogController.selector.submit, new DialogController.Customize { text = texts[2], action = () => {
						// is_bonus is set only when this dialog is submitted, so closing the
						// screen waits for it.
						is_bonus = true;
						DialogController.setActive(false);
					}
					});
					DialogController.setActive(texts[0], texts[1], setting);
					return;
				}
			}
		}
		// Reached whenever no prize dialog is shown, so the screen can be left without one.
		is_bonus = true;
	}
}
