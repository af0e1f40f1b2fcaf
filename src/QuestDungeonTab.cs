/*
 * Trims and syncs the page tabs of the dungeon lobby. awakeControll collects the child toggles,
 * finds the deepest page reachable from the merged quest list, destroys the tabs past it and
 * shifts the tab row. updateControll reads the page centered in the parent page view, checks the
 * matching tab and passes its index to LobbyDungeonTitle.target_message.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class QuestDungeonTab : UIControllBase
{
	UIToggle[]	mTabs;
	protected override void awakeControll()
	{
		mTabs = GetComponentsInChildren<UIToggle>();

		///--------------------------------------------------------		ページ設定
		Dictionary<string, QuestList>		list	= QuestListTrn.mergeMaster( APEvent_Lobby_Dungeon.current_categ.type );
		///	現在開ることができるページのうち、最も最深部のページを探索
		{
			int							max_page	= 0;
			int							PAGE_MAX	= 8;
			// Keys are looked up as "0" to "Count-1". Missing keys and unnamed entries are
			// skipped, and v.index is 1-based, hence n - 1.
			for( int i = 0; i < list.Count; i++ ) {
				if( !list.ContainsKey( i.ToString() ) ) {
					continue;
				}
				QuestList			v			= list[i.ToString()];
				if( v.name == null ) {
					continue;
				}
				int					n			= int.Parse( v.index );
				int					page		= APEvent_Lobby_Dungeon.GetPageFromSpot( n - 1 );
				if( max_page < page ) {
					max_page	= page;
				};
			}
			///	まだ調査していないページのタブを削除
			for( int i = max_page + 1; i < PAGE_MAX; i++ ) {
				Transform	o		= transform.Find( string.Format( "tab_{0:d2}", i + 1 ) );
				if( o ) {
					Destroy( o.gameObject );
				}
			}
			///	古代書タブ数変更に伴い　一列の表示位置を修正
			transform.localPosition = new Vector3( -15 * ( max_page - 1 ), transform.localPosition.y, transform.localPosition.z );
		}
	}
	protected override void updateControll()
	{
		///	ダンジョンページが見つからないときは無視
		if( APEvent_Lobby_Dungeon.ParentPage == null ) {
			return;
		}
		///	どのページへ移行しても取りこぼしは出さない
		UICenterOnChild	center_obj = APEvent_Lobby_Dungeon.ParentPage.GetComponent<UICenterOnChild>();
		if( center_obj != null && center_obj.centeredObject != null ) {
			System.Text.RegularExpressions.Regex	regex	= new System.Text.RegularExpressions.Regex( @"page_(\d+)" );
			System.Text.RegularExpressions.Match	match	= regex.Match( center_obj.centeredObject.name );

			// A centered object named page_3 gives index 3, so tab 2 is checked and becomes
			// target_message.
			int							index	= int.Parse( match.Groups[1].Value );
			for( int i = 0; i < mTabs.Length; i++ ) {
				if( ( i + 1 ) == index ) {
					LobbyDungeonTitle.target_message	= i;
					mTabs[i].value						= true;
				} else {
					mTabs[i].value						= false;
				}
			}
		} else {
			// When no page is centered, no tab stays checked.
			for( int i = 0; i < mTabs.Length; i++ ) {
				mTabs[i].value						= false;
			}
		}
	}
}
