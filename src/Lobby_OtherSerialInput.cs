/*
 * Serial input screen whose InputSwitchingButton has an empty body, so calling it does nothing.
 */
using UnityEngine;

public class Lobby_OtherSerialInput : Lobby_Basic<Lobby_OtherSerialInput> {
	/// <summary>
	/// 引継ぎパスワードとシリアルの入力入れ替えボタンを押した際の動作
	/// 引継ぎパスワードとシリアルの入力入れ替えは引継ぎとシリアルのそれぞれの入力欄のアタッチ内UIButtonのアクションから呼び出している
	/// </summary>
	public void InputSwitchingButton()
	{
	}
}
