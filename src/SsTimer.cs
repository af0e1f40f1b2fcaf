/*
 * Holds logging stubs, text encoding helpers and a static stopwatch.
 */
using System;

using UnityEngine;

/// <summary>
/// Every method has an empty body, so these calls output nothing.
/// </summary>
public static class SsDebugLog {
    public static void Close() {
    }
    public static void Printf(String format,object[] objs) {
    }
    public static void Print(string str) {
    }
    public static void PrintLn(string str) {
    }
}


public static class SsEncoding {
  public static System.Text.Encoding SJIS {
    get { return System.Text.Encoding.GetEncoding(932); }
  }
  public static System.Text.Encoding UTF8 {
    get { return System.Text.Encoding.GetEncoding("utf-8"); }
  }
    /// <summary>
    /// Encodes srcStr with srcEnc, converts those bytes to dstEnc, then decodes them with dstEnc
    /// into the result.
    /// </summary>
    public static string ConvertTo(System.Text.Encoding srcEnc, System.Text.Encoding dstEnc, string srcStr)
    {
        var srcBytes = srcEnc.GetBytes(srcStr);
        var dstBytes = System.Text.Encoding.Convert(srcEnc, dstEnc, srcBytes);
        var dstChars = new Char[dstEnc.GetCharCount(dstBytes, 0, dstBytes.Length)];
        dstEnc.GetChars(dstBytes, 0, dstBytes.Length, dstChars, 0);
        return new String(dstChars);
    }
}

public class SsTimer
{
	/// <summary>
	/// All callers share one start time, so a later StartTimer resets any timing in progress.
	/// Before the first call it is zero, so timing runs from startup.
	/// </summary>
	private static float _startTime;

	public SsTimer ()
	{
	}

	public static void StartTimer()
	{
		_startTime = Time.realtimeSinceStartup;
	}
	
	public static void EndTimer(string label)
	{
		float endTime = Time.realtimeSinceStartup - _startTime;
		// Converts seconds to milliseconds: 0.0125 s gives 12.5, logged as "label: 12.5000msec".
		float ms = endTime * 1000.0f;
		Debug.Log (label+": "+ms.ToString("F4")+"msec");
	}

	public static float ElapsedTime()
	{
		float endTime = Time.realtimeSinceStartup - _startTime;
		float ms = endTime * 1000.0f;

		return ms;
	}

}
