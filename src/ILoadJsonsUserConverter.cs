using UnityEngine;
using LitJson;

/// <summary>
/// JSONの値を DataSettingに格納する際に必要な型変換を行います。
/// </summary>
public class ILoadJsonsUserConverter
{

	/// <summary>
	/// ダブル型から浮動小数型にパースする
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="value">Value.</param>
	public static float ParseFloat (double value)
	{
		return (float)value;
	}
	
	/// <summary>
	/// 文字から浮動小数型にパースする
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="value">Value.</param>
	public static float ParseFloat (string value)
	{
		// Uses the invariant culture, so a dot is always the decimal separator.
		return float.Parse (value, System.Globalization.CultureInfo.InvariantCulture);
	}


	//	UnityEditorのデフォルトでは　UITweener型、iTween型を作れないので、変換パースでは文字列のenumを返す。

	/// <summary>
	/// UITweenerのメソッドパース
	/// java スクリプトから呼び出すために Converterで呼び出して文字列として返す
	/// </summary>
	/// <returns>The tweener.</returns>
	/// <param name="value">Value.</param>
	public static UITweener.Method ParseTweener (string value)
	{
		// Tween types are stored as text in data and converted to enums only here.
		return MyRefretion.convertUITweenerMethod (value);
	}


	
	/// <summary>
	/// iTweeenのメソッドパース
	/// java スクリプトから呼び出すために Converterで呼び出して文字列として返す
	/// </summary>
	/// <returns>The tweener.</returns>
	/// <param name="value">Value.</param>
	public static iTween.EaseType  ParseTweeneri (string value)
	{
		return MyRefretion.convertiTweenEaseType (value);
	}

	/// <summary>
	/// 文字列から Vector3型にパースする
	/// </summary>
	/// <returns>The vector3.</returns>
	/// <param name="value">Value.</param>
	public static Vector3 ParseVector3 (string value)
	{
		return MyRefretion.convertVector3 (value);
	}

	/// <summary>
	/// 文字列から0.0～1.0のColor型にパースする
	/// 改行コードが途中入るのでかなり厳しめにしている
	/// </summary>
	/// <returns>The vector3.</returns>
	/// <param name="value">Value.</param>
	public static Color ParseColor(string value)
	{
		// Components are in the 0.0 to 1.0 range; input with stray line breaks is handled
		// strictly.
		return MyRefretion.convertColor (value);
	}


}
