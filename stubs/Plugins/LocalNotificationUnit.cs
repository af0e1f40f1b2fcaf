// Stand-in for the native local-notification bridge (LocalNotificationUnit): nothing is shown; sent notifications are kept, one per id, as the device would schedule them.
using System;
using System.Collections.Generic;

public class LocalNotificationUnit
{
	public enum CalendarUnit
	{
		None
	}

	/// <summary>
	/// Scheduled notifications by id; sending one with the same id replaces it.
	/// </summary>
	public static readonly Dictionary<int, LocalNotificationUnit> Scheduled = new Dictionary<int, LocalNotificationUnit>();

	public int Id { get; private set; }

	public string Key { get; private set; }

	public string Data { get; private set; }

	public string Message { get; private set; }

	public DateTime FireDate { get; private set; }

	public CalendarUnit Repeat { get; private set; }

	public static LocalNotificationUnit create(int id, string key, string data, string message, DateTime fireDate, CalendarUnit repeat)
	{
		return new LocalNotificationUnit
		{
			Id = id,
			Key = key,
			Data = data,
			Message = message,
			FireDate = fireDate,
			Repeat = repeat
		};
	}

	public static void send(LocalNotificationUnit notification)
	{
		Scheduled[notification.Id] = notification;
	}
}
