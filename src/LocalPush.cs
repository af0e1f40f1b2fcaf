/*
 * Schedules local push reminders whenever the application pauses or quits. Each time it first
 * resets notifications. If pushes are enabled in the saved settings, it then queues reminders for
 * not logging in after 1, 3, 7 and 15 days. It also queues a stamina-full reminder when
 * maxLifeTime holds a value other than -1.
 */
using UnityEngine;


public class LocalPush : MonoBehaviour
{
	static public int maxLifeTime = -1;
	static public bool CancelStaminaPushNotify = false;

	static public bool PushNotifyFlg {
		get {

			// With no save instance or no settings record, pushes count as enabled.
			if(LocationDefault<BackGroundFrame>.getSaveInstance() == null)
			{
				return true;
			}
			else if(LocationDefault<BackGroundFrame>.getSaveInstance().Read<Savedata_OtherSettings>() == null)
			{
				return true;
			}
			else{
				return LocationDefault<BackGroundFrame>.getSaveInstance().Read<Savedata_OtherSettings>().on_push;
			}
		}
	}
	
	void Awake ()
	{
		Debug.Log("----------------------------PushNotifyFlg:" + PushNotifyFlg);
		
		LocalNotificationHelper.Awake();
	}
	
	void OnApplicationPause()
	{
		LocalNotificationHelper.ResetLocalNotifications();
		if(!PushNotifyFlg)
		{
			return;
		}
		LocalPushNotLoginNotify();
		// -1 marks that no stamina reminder is pending; it is restored after use, so each stored
		// time queues the reminder once.
		if(maxLifeTime != -1)
		{
			LocalPushStaminaNotify(maxLifeTime, CancelStaminaPushNotify);
			maxLifeTime = -1;
		}
	}
	
	void OnApplicationQuit()
	{
		LocalNotificationHelper.ResetLocalNotifications();
		if(!PushNotifyFlg)
		{
			return;
		}
		LocalPushNotLoginNotify();
		
		if(maxLifeTime != -1)
		{
			LocalPushStaminaNotify(maxLifeTime, CancelStaminaPushNotify);
			maxLifeTime = -1;
		}
	}
	
	private void LocalPushNotLoginNotify()
	{
		string notifyMsg = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LocalPush.NotOneDayLogin");
		// An empty text for any of the four messages cancels all four reminders.
		if(notifyMsg == string.Empty)
		{
			return;
		}
		
		string notifyMsg1Week = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LocalPush.NotThreeDayLogin");
		if(notifyMsg1Week == string.Empty)
		{
			return;
		}
		
		string notifyMsg2Week = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LocalPush.NotSevenDayLogin");
		if(notifyMsg2Week == string.Empty)
		{
			return;
		}
		
		string notifyMsg3Week = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LocalPush.NotFifteenDayLogin");
		if(notifyMsg3Week == string.Empty)
		{
			return;
		}

		// Keys must match LocalNotificationHelper's key table, which maps them to notification
		// ids.
		LocalNotificationHelper.NotDayLoginNotify(notifyMsg, 1, "notLoginOneDayNotifyKey");
		LocalNotificationHelper.NotDayLoginNotify(notifyMsg1Week, 3, "notLoginThreeDayNotifyKey");
		LocalNotificationHelper.NotDayLoginNotify(notifyMsg2Week, 7, "notLoginSevenDayNotifyKey");
		LocalNotificationHelper.NotDayLoginNotify(notifyMsg3Week, 15, "notLoginFifteenDayNotifyKey");
	}

	public static void LocalPushStaminaNotify(int time,bool check)
	{
		string notifyMsg = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LocalPush.StaminaMax");
		if(notifyMsg == string.Empty)
		{
			return;
		}
		// When check is true, the helper sets the fire date a hundred years ahead instead of time
		// seconds from now.
		LocalNotificationHelper.StaminaMaxNotify(notifyMsg, time, "staminaMaxNotifyKey", check);
	}
}
