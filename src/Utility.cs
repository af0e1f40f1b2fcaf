using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Small helpers shared by the battle and its screens: bit-flag operations on the uint flag words,
/// easing curves, random ids and "run once these locations have loaded" queues.
/// </summary>
public static class Utility
{
	/// <summary>Replaces the whole flag word with value.</summary>
	public static void setFLAG(ref uint flag, uint value)
	{
		flag = value;
	}

	/// <summary>Sets the bits of value, keeping the others.</summary>
	public static void orFLAG(ref uint flag, uint value)
	{
		flag |= value;
	}

	/// <summary>Clears the bits of value.</summary>
	public static void clrFLAG(ref uint flag, uint value)
	{
		flag &= ~value;
	}

	/// <summary>True when any bit of value is set.</summary>
	public static bool tstFLAG(uint flag, uint value)
	{
		return (flag & value) != 0;
	}

	/// <summary>Easing curves over t (0..1); t is not clamped.</summary>
	public class EaseCurve
	{
		public static readonly EaseCurve EaseIn = new EaseCurve(t => t * t);
		public static readonly EaseCurve EaseOut = new EaseCurve(t => t * (2f - t));

		private Func<float, float> curve;

		private EaseCurve(Func<float, float> curve)
		{
			this.curve = curve;
		}

		public float Get(float t)
		{
			return curve(t);
		}
	}

	private const string RandomChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

	/// <summary>A random string of letters and digits, used as a one-off request id.</summary>
	public static string GetRandomString(int length)
	{
		var chars = new char[length];
		for (int i = 0; i < length; i++)
		{
			chars[i] = RandomChars[UnityEngine.Random.Range(0, RandomChars.Length)];
		}
		return new string(chars);
	}

	/// <summary>Runs e once every location has finished loading (a missing location never has).</summary>
	public static void LocationProgressQue(ILocationEntity[] locations, Action e)
	{
		string tag = "LocationProgressQue:" + string.Join(",", locations.Select(c => c == null ? "null" : c.GetInstanceID().ToString()).ToArray());
		Func<QueEntityStocker, bool> isFinish = (QueEntityStocker q) =>
		{
			return locations.All(c => c != null && c.isProgressFinish);
		};
		ProgressQue(tag, isFinish, e);
	}

	/// <summary>Queues e in the box named hundle; it runs once isFinish holds.</summary>
	public static void ProgressQue(string hundle, Func<QueEntityStocker, bool> isFinish, Action e)
	{
		QueboxCollection.createQuebox(hundle, isFinish).Add(new QueEntity_Default(e));
	}
}
