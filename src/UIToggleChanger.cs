/*
 * Maps lobby state names to footer toggle object names and switches the matching NGUI toggle on.
 * For example, LLState_Lobby_Shop selects footer_button_04.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ラジオボタン状態変更
/// </summary>
public class UIToggleChanger
{
	/// <summary>
	/// フッター(戦闘準備シーン)のUIToggleを変更するための
	/// オブジェクトリスト
	/// </summary>
	private static readonly Dictionary<string, string> lobby_footer_name_list = new Dictionary<string, string>{
		{ "LLState_Lobby_Home", "footer_button_01" },
		{ "LLState_Lobby_Monster", "footer_button_02" },
		{ "LLState_Lobby_Dungeon", "footer_button_03" },
		{ "LLState_Lobby_Shop", "footer_button_04" },
		{ "LLState_Lobby_Gasha", "footer_button_05" },
		{ "LLState_Lobby_Friend", "footer_button_06" },
		{ "LLState_Lobby_Other", "footer_button_07" }
	};
	
	public UIToggleChanger ()
	{
	}
	
	/// <summary>
	/// チェンジメインルーチン
	/// </summary>
	/// <param name="key">オブジェクトリストのキー</param>
	/// <param name="object_list">オブジェクトリスト</param>
	private static void ChangeToggle(string key, Dictionary<string, string> object_list)
	{
		// An unknown state name does nothing.
		if (!object_list.ContainsKey (key)) {
			return;
		}
		
		// Sets only the first toggle in UIToggle.list whose name matches, then stops.
		foreach (UIToggle obj in UIToggle.list) {
			if (obj.name.Equals (object_list [key])) {
				obj.value = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// フッター(戦闘準備シーン)のUIToggleを変更する
	/// </summary>
	/// <param name="state_name">State_name.</param>
	public static void ChangeLobbyFooterToggle(string state_name)
	{
		ChangeToggle (state_name, lobby_footer_name_list);
	}
}
