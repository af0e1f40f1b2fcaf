/*
 * Lobby_Dungeon creates a new LobbyDungeonCurrent in AutoComponentPostAction, ahead of the base
 * step. On every enable it resets APEvent_Lobby_Dungeon's panels, then reactivates the MapAnchor
 * and ChangePart objects when they are registered. LobbyDungeonCurrent holds the dungeon lobby's
 * selection and UI state. It has the same fields as the coop version plus one extra category slot,
 * current_categ_extra.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lobby_Dungeon : Lobby_Basic<Lobby_Dungeon> {
	public LobbyDungeonCurrent currentData;
	
	public override void AutoComponentPostAction()
	{
		// Any earlier state is replaced each time post-action runs, and the new object is already
		// assigned when the base step executes.
		this.currentData = new LobbyDungeonCurrent();
		base.AutoComponentPostAction();
	}
	/// <summary>
	/// ロビートップメニュー有効時は、メインの各ゲームオブジェクトを元に戻す
	/// フェード後に画面操作を有効化した際にも対象になります
	/// </summary>
	private void OnEnable()
	{
		// panelReset always runs, even when listMainObject is null, because the null check comes
		// after it.
		APEvent_Lobby_Dungeon.panelReset ();
		// A null dictionary ends the method early, and neither MapAnchor nor ChangePart is
		// touched.
		if( APEvent_Lobby_Dungeon.listMainObject == null ) {
			return;
		}
		// Each key is checked separately, so a missing MapAnchor still lets ChangePart be
		// restored; null entries are skipped.
		if( APEvent_Lobby_Dungeon.listMainObject.ContainsKey( APEvent_Lobby_Dungeon.objectMainType.MapAnchor ) == true ){
			GameObject onlyMap = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.MapAnchor];
			if( onlyMap != null ) {
				onlyMap.SetActive(true);
			}
		}
		if( APEvent_Lobby_Dungeon.listMainObject.ContainsKey( APEvent_Lobby_Dungeon.objectMainType.ChangePart ) == true ) {
			GameObject onlyPart = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.ChangePart];
			if( onlyPart != null ) {
				onlyPart.SetActive(true);
			}
		}
	}
}

/// <summary>
/// Serializable so Unity can serialize the public fields of this state holder.
/// </summary>
[System.Serializable]
public class LobbyDungeonCurrent {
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
	/// クエストイベント残り時間で、残り日数の低い、0が最後尾となるカテゴリのデータ
	/// </summary>
	public QuestCategList current_categ_extra;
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
	public Dictionary<APEvent_Lobby_Dungeon.objectMainType, GameObject> listMainObject = new Dictionary<APEvent_Lobby_Dungeon.objectMainType, GameObject>( );
	/// <summary>
	/// ロビー部分オブジェクト群
	/// </summary>
	public Dictionary<APEvent_Lobby_Dungeon.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_Dungeon.objectType, GameObject>( );
	public Dictionary<object, GameObject> CopyPanelStack = new Dictionary<object, GameObject>( );
}
