/*
 * Loader step that maps the loaded text to T with JsonMapper and passes it to the callback;
 * ILoadJsonUserPlaneType uses it. The WWW overload takes its text from
 * LoaderSetting_Method.GetWWWText and turns null text or a mapping error into a logged, bare
 * Exception.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// JSON class から汎用テーブルへ登録
/// </summary>
public class LoadJsonsPlaneType : ILoadStreamingAssets
{

	#region [inherited]
	
	/// <summary>
	/// ロード完了後の処理
	/// </summary>
	/// <param name="callback">Callback.</param>

	protected override void ExecuteAction<T> (Action<T> callback, string str)
	{
		JsonData json =	JsonMapper.ToObject(str);
		callback (JsonMapper.ToObject<T > (str));
	}

	protected override void ExecuteAction<T> (Action<T> callback, WWW www)
	{
		try {
			string tmp = LoaderSetting_Method.GetWWWText (www);
			if (tmp == null) {
				Exception ex = new Exception ();
				throw ex;
			} else {
				ExecuteAction (callback, LoaderSetting_Method.GetWWWText (www));
			}
		} catch (Exception e) {
			Debug.Log ("www.Execute.Exception! **************************\n{0}\n{1}\n{2}",e,typeof(T),LoaderSetting_Method.GetWWWText (www));
			throw new Exception ();
		}
	}
	#endregion
}
