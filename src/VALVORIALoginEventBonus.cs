/*
 * Builds the event login bonus stamp sheet the same way as the regular login bonus loader, but
 * with four hidden slots and no category icons or numbering. The layout work runs as a callback
 * passed to LPDNGUI.refreshUIPanelStatic for the root of parent_transform.
 */
using UnityEngine;

using ActionsOfVALVORIA;

/// <summary>
/// VALVORIALoginEventBonus.
/// </summary>
public class VALVORIALoginEventBonus : VALVORIADefault
{
	public VALVORIALoginEventBonus():base(){}

	/// <summary>
	/// Posts the action.
	/// </summary>
	public override void PostAction ()
	{
		base.PostAction ();
		callGetLoginBonus(newpref);
	}

	void callGetLoginBonus(GameObject obj)
	{
		var repositionAction = new System.Action (() => {
			// 表示を全て非表示
			var hideItem01 = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item01");
			var hideItem02 = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item02");
			var hideItem03 = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item03");
			var hideItem04 = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item04");
			if( hideItem01 != null ) { hideItem01.gameObject.SetActive (false); }
			if( hideItem02 != null ) { hideItem02.gameObject.SetActive (false); }
			if( hideItem03 != null ) { hideItem03.gameObject.SetActive (false); }
			if( hideItem04 != null ) { hideItem04.gameObject.SetActive (false); }
			
			var data = LocationEntityBase<LoginEventBonus>.getInstance().GetSeet();
			if( data == null ) { return; }
			var cnt = data.bonus_prize_list.Length;
			// 今回貰ったスタンプ
			var now_stamp = data.now_stamp_number;
			// 次に貰えるスタンプ
			var next_stamp = data.next_stamp_number;
			var before_stamp = -1;
			for (var i = 0; i < cnt; i++) {
				// One prize object is made per run of equal stamps, and every one is created from
				// newpref.
				if (before_stamp == data.bonus_prize_list [i].stamp) {
					continue;
				}
				before_stamp = data.bonus_prize_list [i].stamp;
				var prize = FactoryPrefab.Create(newpref, "bonus_" + before_stamp.ToString());
				// now_stamp is checked first, so if now and next hold the same number, the prize
				// is set up only as the current target.
				if (before_stamp == now_stamp) {
					// 自分のスタンプ
					SetBonusData(data.bonus_prize_list, prize, now_stamp, i);
					APEvent_LoginEventBonus.SetNowTarget(prize, before_stamp);
				} else if (before_stamp == next_stamp) {
					// 次対象スタンプ
					SetBonusData(data.bonus_prize_list, prize, next_stamp, i);
					APEvent_LoginEventBonus.SetNextTarget(prize);
				} else if (before_stamp < now_stamp) {
					// 押されたボタン
					prize.transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			parent_transform.GetComponentInChildren<UIGrid>().Reposition();
		});

		LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(parent_transform).gameObject,  new System.Action (() => {
			repositionAction();
		})); 

		// obj, the newpref passed to FactoryPrefab.Create, is deactivated once
		// refreshUIPanelStatic has been called.
		obj.SetActive(false);
	}

	void SetBonusData(StampData[] stamp_data, GameObject obj, int stamp_number, int count = 0)
	{
		BonusData bonus_data = obj.AddComponent<BonusData>();
		
		// Collects entries from the group's first index onward whose stamp matches, including any
		// later ones with that number.
		for (int i = count; i < stamp_data.Length; i++) {
			if (stamp_data [i].stamp == stamp_number) {
				bonus_data.Add (stamp_data [i]);
			}
		}
	}
}
