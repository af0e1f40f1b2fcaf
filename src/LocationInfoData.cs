/*
 * Wraps Unity's Input.location service in static helpers for a polling flow: check IsEable, call
 * SearchStart, poll isLoaded each frame until it returns true, then read IsSuccess and
 * GetLocationData, and finally SearchStop. maxWait and timeOut are static and shared, and
 * SearchStart resets them, so it has to run before polling.
 */
using UnityEngine;
using System.Collections;

public class LocationInfoData : MonoBehaviour
{	
	static public float maxWait = 15;	//!< maxWait 
	static public bool timeOut = false; //!< タイムアウト

	/// <summary>
	/// 有効かどうか
	/// </summary>
	/// <returns><c>true</c>, if eable was ised, <c>false</c> otherwise.</returns>
	static public bool IsEable()
	{
		if(!Input.location.isEnabledByUser){
			return false;
		}

		return true;
	}
	/// <summary>
	/// 検索を開始
	/// </summary>
	static public void SearchStart()
	{
		Input.location.Start();
		timeOut = false;
		maxWait = 15;
	}
	/// <summary>
	/// 検索を終了
	/// </summary>
	static public void SearchStop()
	{
		Input.location.Stop();
	}
	/// <summary>
	/// 読み込み終了
	/// </summary>
	/// <returns><c>true</c>, if loaded was ised, <c>false</c> otherwise.</returns>
	static public bool isLoaded()
	{
		StartWait ();
		
		//検索最大時間を超えていたら問答無用で終了
		maxWait = maxWait - Time.deltaTime;
		// maxWait starts at 15 and loses each frame's deltaTime, so this cutoff comes after about
		// 14 seconds, and timeOut then makes IsSuccess false.
		if(maxWait < 1.0f){
			timeOut = true;
			return true;
		}

		// 読み込み中
		if( Input.location.status == LocationServiceStatus.Stopped 
		   || Input.location.status == LocationServiceStatus.Initializing)
		{
			// Stopped or Initializing means no result yet, while any other status ends the wait.
			return false;
		}

		return true;
	}
	
	static IEnumerator StartWait()
	{
		while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0f)
		{
			yield return new WaitForSeconds(1);
		}
	}

	static public bool IsSuccess()
	{
		bool ret = false;
		// Any status other than Failed counts as success unless the timeout was hit.
		if(Input.location.status == LocationServiceStatus.Failed || timeOut)
		{
			ret = false;
		}
		else
		{
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// 位置情報を取得する
	/// </summary>
	static public string GetLocationData()
	{
		// Returns an empty string on failure, and otherwise six comma-separated values: latitude,
		// longitude, altitude, the two accuracies and the timestamp.
		string www = string.Empty;
		if(Input.location.status != LocationServiceStatus.Failed)
		{
			// 緯度を取得
			www = www + Input.location.lastData.latitude.ToString() + ",";
			// 経度を取得
			www = www + Input.location.lastData.longitude.ToString() + ",";
			// 高度を取得
			www = www + Input.location.lastData.altitude.ToString() + ",";
			// 水平方向の精度を取得
			www = www + Input.location.lastData.horizontalAccuracy.ToString() + ",";
			// 垂直方向の精度を取得
			www = www + Input.location.lastData.verticalAccuracy.ToString() + ",";
			// タイムスタンプ
			www = www + Input.location.lastData.timestamp.ToString();
		}
		return www;
	}
}
