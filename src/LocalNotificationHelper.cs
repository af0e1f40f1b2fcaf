using System;
using UnityEngine;
using System.Collections.Generic;

public class LocalNotificationHelper {

	private const string notLoginOneDayNotifyKey = "notLoginOneDayNotifyKey";
	private const string notLoginThreeDayNotifyKey = "notLoginThreeDayNotifyKey";
	private const string notLoginSevenDayNotifyKey = "notLoginSevenDayNotifyKey";
	private const string notLoginFifteenDayNotifyKey = "notLoginFifteenDayNotifyKey";

	private const string staminaMaxNotifyKey = "staminaMaxNotifyKey";
		
	
	private static Dictionary<string,int> keyPair ;
	
	private static bool initialized;

	private static DateTime UNIX_EPOCH;
	
	static LocalNotificationHelper ()
	{
		Dictionary<string, int> kp = new Dictionary<string, int>();
		kp.Add(notLoginOneDayNotifyKey, 1);
		kp.Add(notLoginThreeDayNotifyKey, 2);
		kp.Add(notLoginSevenDayNotifyKey, 3);
		kp.Add(notLoginFifteenDayNotifyKey, 4);
		kp.Add(staminaMaxNotifyKey, 5);
		keyPair = kp;
		initialized = false;
		UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	}
	
	public static void Awake ()
	{
		if (initialized) {
			// Awake が複数回検出された場合は、後処理を行わない
			return;
		}
		
		int offsetid = 0;
		foreach (int id in keyPair.Values)
		{
			if (offsetid > id) 
			{
				// 高いほうを残す
				continue;
			}
			offsetid = id;
		}
		
		initialized = true;
	}
	
		
	public static void ResetLocalNotifications(){
	}
	
	public static bool CheckScheduledNotification(string key){
		return false;
	}
	public static bool CheckReceivedNotification(string key){
		return false;
	}

	public static void EntryLocalNotification (string key, string data, string message, DateTime fireDate, LocalNotificationUnit.CalendarUnit repeat = LocalNotificationUnit.CalendarUnit.None)
	{
#if UNITY_IOS
		int notifyId = GetKeyPairId(key);
		LocalNotificationUnit localnotify = LocalNotificationUnit.create(notifyId, key,data, message, fireDate, repeat );
		LocalNotificationUnit.send(localnotify);
#endif
	}
	
	private static int GetKeyPairId(string key)
	{
		int id = 0;
		if (!keyPair.TryGetValue(key, out id)) {
			Debug.LogError("failed EntryLocalNotification. not found key from.");
			return 0;
		}
		return id;
	}
	
	public static void CancelLocalNotification(string key)
	{
	}
	
	public static string GetScheduledNotificationData(string key)
	{
		return string.Empty;
	}
	
	public static void ClearReceivedNotifications(){
	}

	public static void StaminaMaxNotify(string notifyMsg, double addtime, string key,bool check)
	{
		DateTime notifyOut;
		
		if(check)
		{
			notifyOut = DateTime.Now.AddYears(100);
		}else{
		
			notifyOut = DateTime.Now.AddSeconds(addtime);
		}
		EntryLocalNotification(key, "dailyQuestValue", notifyMsg, notifyOut);
	}
	
	public static void NotDayLoginNotify(string notifyMsg, int day, string key)
	{
		DateTime notifyOut = DateTime.Now.AddDays(day);
		EntryLocalNotification(key, "dailyQuestValue", notifyMsg, notifyOut);
	}

}
