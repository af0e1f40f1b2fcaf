/*
 * Lobby_Coop builds a fresh LobbyCoopCurrent during AutoComponentPostAction, before the base step
 * runs. On each enable it resets APEvent_Lobby_Coop's panels and reactivates the Main object if
 * one is registered. LobbyCoopCurrent is a serializable holder for the coop lobby's selection and
 * UI state: the chosen deck, cooper, category key and data, quest and sub-quest, a reload flag,
 * and dictionaries of scene objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lobby_Coop : Lobby_Basic<Lobby_Coop> {
	public LobbyCoopCurrent currentData;
	
	public override void AutoComponentPostAction()
	{
		// Set before the base call, so new state replaces any earlier object each time post-action
		// runs and already exists while the base step executes.
		this.currentData = new LobbyCoopCurrent();
		base.AutoComponentPostAction();
	}
	/// <summary>
	/// ロビートップメニュー有効時は、メインの各ゲームオブジェクトを元に戻す
	/// フェード後に画面操作を有効化した際にも対象になります
	/// </summary>
	private void OnEnable()
	{
		APEvent_Lobby_Coop.panelReset ();
		// Both the static dictionary and the Main key are checked first, and a registered but null
		// entry is skipped as well.
		if( APEvent_Lobby_Coop.listMainObject != null && APEvent_Lobby_Coop.listMainObject.ContainsKey( APEvent_Lobby_Coop.objectMainType.Main ) == true ) {
			GameObject onlyMain = APEvent_Lobby_Coop.listMainObject[APEvent_Lobby_Coop.objectMainType.Main];
			if( onlyMain != null ) {
				onlyMain.SetActive(true);
			}
		}
	}
}

/// <summary>
/// Serializable so Unity can serialize the public fields of this state holder.
/// </summary>
[System.Serializable]
public class LobbyCoopCurrent {
	/// <summary>
	/// 選択中のデッキデータを保持
	/// </summary>
	public int current_deck;
	/// <summary>
	/// 選択中の挑戦証データを保持
	/// </summary>
	public QuestCooper current_cooper;

	/// <summary>
	/// 表示するカテゴリ 数字の文字列
	/// </summary>
	public string current_categ_index = "1";
	/// <summary>
	/// 表示するカテゴリのデータ
	/// </summary>
	public Dictionary<string, QuestCategList> categories = new Dictionary<string, QuestCategList>( );
	/// <summary>
	/// クエストイベント残り時間で、残り日数の低い、0が最後尾となるカテゴリのデータ
	/// </summary>
	public QuestCategList current_categ_event;
	/// <summary>
	/// クエストリストに表示しているカテゴリのデータ
	/// </summary>
	public QuestLastInfo lastInfo = null;
	/// <summary>
	/// 選択位置に合わせて挑戦場を切り替えた場合に、選択状態に表示するカテゴリボタンを保持
	/// </summary>
	public UILabel current_categ_button = null;
	/// <summary>
	/// 選択位置に合わせて挑戦場を切り替えた場合に、リストをスクロールさせる用
	/// </summary>
	public QuestDataCombine changed_last_category = null;
	/// <summary>
	/// 選択中の挑む場所のデータ
	/// </summary>
	public QuestList current_quest = null;
	/// <summary>
	/// 選択した場所からの挑むサブメニューのデータ
	/// </summary>
	public QuestListSub current_questsub = null;
	/// <summary>
	/// 一度先頭に戻るドラッグなどで、一定の挑戦場しか読み込んでいない場合のリストの再読み込みフラグ
	/// </summary>
	public bool reload_quest_list;

	//色々各オブジェクトの保持

	/// <summary>
	/// ロビーのメイン部分オブジェクト群
	/// </summary>
	public Dictionary<APEvent_Lobby_Coop.objectMainType, GameObject> listMainObject = new Dictionary<APEvent_Lobby_Coop.objectMainType, GameObject>();
	/// <summary>
	/// ロビー部分オブジェクト群
	/// </summary>
	public Dictionary<APEvent_Lobby_Coop.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_Coop.objectType, GameObject>();
	public Dictionary<object, GameObject> CopyPanelStack = new Dictionary<object, GameObject>( );
}
