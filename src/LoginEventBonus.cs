/*
 * Location that loads only the event login bonus data and, once loading ends, calls the event
 * bonus on a target object two seconds later. AutoComponentPostAction starts a per-frame
 * coroutine. The coroutine waits for SetTarget and for the singleton's isProgressFinish, schedules
 * a single timer, then ends. The target and sheet fields are static and shared across instances.
 */
using UnityEngine;
using System.Collections;

public class LoginEventBonus : LocationDefault<LoginEventBonus>
{
	static GameObject	m_target;
	
	#region LoadStreamUserColection
		private object _collection = null;	
		protected override ILoadStreamUserCollection<LoginEventBonus> getLSUserCollectionClass()
		{ 
			return (ILoadStreamUserCollection<LoginEventBonus>)collection;
		}		
		private	object	collection { get { 
			// Created once on first access with this GameObject, then returned as is.
			if (_collection == null) { _collection	= new LSUser_LoginEventBonus<LoginEventBonus>(){ gameObject = this.gameObject}; } 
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
			if (LoginEventBonus.getInstance().isProgressFinish) {
				// No sound is scheduled here, unlike LoginBonus.
				m_target.AddComponent<Timer>().WaitForCallback(2.0f,()=>{
					m_target.AddComponent<APEvent_LoginEventBonus>().Event_Call_GetBonus();
				});
				break;
			}
			yield return 0;
		}
	}
}

public class LSUser_LoginEventBonus<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_GetEventLoginBonus)
		};
	}
}
