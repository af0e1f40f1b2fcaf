/*
 * Holds a date read from JSON with date, timezone_type and timezone fields, and measures the time
 * to or from the user profile's current time after passing both through GetJstTime.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class MyDateTime {
	private string _date;
	public string date {
		set {
			// Setting the string also parses it, which keeps datetime in step with date; an
			// unparsable string makes DateTime.Parse throw.
			_date = value;
			datetime = DateTime.Parse ( _date );
		}
		get {
			return _date;	
		}
	}

	public int timezone_type { 
		get;
		set;
	}
	public string timezone { 
		get;
		set;
	}
	[System.Xml.Serialization.XmlIgnore]
	public DateTime datetime {
		get; 
		private set;
	}
	public System.TimeSpan elapsedTime {
		get {
			return GetJstTime(ParameterUserProfile.NowDateTime, ParameterUserProfile.NowDateTimeZone ) - this.GetJstTime () ;
		}
	}
	public System.TimeSpan remainTime {
		get {
			return this.GetJstTime () - GetJstTime(ParameterUserProfile.NowDateTime, ParameterUserProfile.NowDateTimeZone );
		}
	}


	/// <summary>
	/// Leaves date, timezone and timezone_type unset, so GetJstTime adds no hours to the local time
	/// stored here.
	/// </summary>
	public MyDateTime(){
		datetime = System.DateTime.Now;
	}
	public MyDateTime(JsonData v){
		date = (string)v ["date"];
		timezone_type = (int)v ["timezone_type"];
		timezone = (string)v ["timezone"];
	}

	public override string ToString () {
		return string.Format ("date={0},timezone_type={1},timezone={2}", 
			date, timezone_type, timezone);
	}

	/// <summary>
	/// date_timeの日時をUTC，または　time_zoneに基づいて時刻を算出する.
	/// </summary>
	/// <returns>The jst time.</returns>
	/// <param name="date_time">Date time.</param>
	/// <param name="time_zone">Time zone.</param>
	public static DateTime GetJstTime ( DateTime date_time , string time_zone ) {
		float timediff = 0f;
		// Only the exact name UTC adds hours, and the enum value 9 is used as the hour count: for
		// example, 03:00 with timezone UTC gives 12:00, while any other zone string leaves the
		// time unchanged.
		if (E_JST_TIMEZONE_DIFF.UTC.ToString ().Equals (time_zone)) {
			timediff = (int)E_JST_TIMEZONE_DIFF.UTC;
		}

	
		return date_time.AddHours (timediff);
	}
	public static DateTime GetJstTime ( DateTime date_time ) {
		return GetJstTime ( date_time , E_JST_TIMEZONE_DIFF.UTC.ToString () );
	}

	public DateTime GetJstTime () {
		return GetJstTime( datetime , timezone );
	}
	
	public enum E_JST_TIMEZONE_DIFF {
		JST = 0 ,
		UTC = 9 ,
	}

}
