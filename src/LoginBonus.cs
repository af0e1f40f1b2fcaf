/*
 * Location that loads login bonus data and, once loading ends, plays the login sheet sound and
 * calls the bonus event on a target object. AutoComponentPostAction starts a per-frame coroutine.
 * The coroutine waits for SetTarget to supply a target and for the singleton to report
 * isProgressFinish, schedules both timers once, then stops. The target and sheet fields are
 * static, so every instance shares them.
 */
using UnityEngine;
using System.Collections;

public class LoginBonus : LocationDefault<LoginBonus>
{
	static GameObject	m_target;
	
	#region LoadStreamUserColection
		private object _collection = null;	
		protected override ILoadStreamUserCollection<LoginBonus> getLSUserCollectionClass()
		{ 
			return (ILoadStreamUserCollection<LoginBonus>)collection;
		}		
		private	object	collection { get { 
			// Built on first access, bound to this GameObject, then reused.
			if (_collection == null) { _collection	= new LSUser_LoginBonus<LoginBonus>(){ gameObject = this.gameObject}; } 
			return _collection; 
		}}
	#endregion
	private static LoginBonusSeet m_bonus_seet = null;

	public void SetSeet(LoginBonusSeet seet){
		m_bonus_seet = seet;
	}
	public LoginBonusSeet GetSeet(){
		return m_bonus_seet;
	}

	public void SetTarget(GameObject obj)
	{
		m_target = obj;
	}

	//	リストのロードストリームをビルドするメソッドは
	//	必ず AutoComponentAwakeByAnyReason が呼ばれる前に
	//	一度呼んでおくようにする

	#region Overrides
		public override void AutoComponentPostAction()
		{
			base.AutoComponentPostAction();
			StartCoroutine("CheckFinish");
		}
	#endregion

	IEnumerator CheckFinish()
	{
		while(true){
			if(m_target==null){
				yield return 0;
				continue;
			}
			if (LoginBonus.getInstance().isProgressFinish) {
				// The sound plays at 1.5 s and the bonus event at 2.0 s, both timed from the frame
				// the finish is seen.
				m_target.AddComponent<Timer>().WaitForCallback(1.5f,()=>{
					SystemBase<AudioManager2>.Instance.ReqSE("se_login_sheet", null);
				});
				m_target.AddComponent<Timer>().WaitForCallback(2.0f,()=>{
					// Skips the event if the target has become null during the 2.0 s wait.
					if(m_target!=null)
						m_target.AddComponent<APEvent_LoginBonus>().Event_Call_GetBonus();
				});
				break;
			}
			yield return 0;
		}
	}
}

public class LSUser_LoginBonus<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		// Both the regular and the event login bonus loaders run here.
		return new System.Type[]{
			typeof(LoadJsons_GetLoginBonus),
			typeof(LoadJsons_GetEventLoginBonus)
		};
	}
}
