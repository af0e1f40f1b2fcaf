using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 設定クラスの規定クラス
/// すべてのサーバー設定テーブルはこのクラスを継承させます。
/// </summary>
[Serializable]
public abstract class ISetting
{

	#region dmy
	/// <summary>
	/// ダミーかどうか
	/// </summary>
	public bool dmy { get; set; }

	#endregion

	/// <summary>
	/// Key in the loader tables; a null index falls back to the row position in setParams.
	/// </summary>
	public string index { get; set; }
}
