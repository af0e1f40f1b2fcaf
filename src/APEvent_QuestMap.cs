/*
 * Quest map spots. Start takes the quest from its own data or the parent's same-type component and
 * configures the button through LPDNGUI. Enabled quests get their name, an icon from the
 * battle-icon atlas and a boost marker; disabled ones get a placeholder label and icon. OnClick
 * acts only while ChangePart is active. It sends the load-sub-menu message to the parent, hides
 * ChangePart and MapAnchor, and records the parent and grandparent names in reserve_spot and
 * reserve_page.
 */
using System;
using static APEvent_Lobby_Dungeon;
using UnityEngine;

internal class APEvent_QuestMap : IAPEvent_Lobby_Dungeon {
	public APEvent_QuestMap() {
	}

	public void OnClick() {
		if (listMainObject[objectMainType.ChangePart].activeSelf) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			this.transform.parent.SendMessage(methodname_Load_MenuSub, this);
			listMainObject[objectMainType.ChangePart].SetActive(false);
			listMainObject[objectMainType.MapAnchor].SetActive(false);

			// The reserve names are recorded only when both ancestors exist.
			if (this.transform.parent != null && this.transform.parent.parent != null) {
				reserve_spot = this.transform.parent.name;
				reserve_page = this.transform.parent.parent.name;
			}
		}
	}

	void Start() {
		Func<bool> isEnabled = delegate() {
			IAPEvent_Lobby_Dungeon d;
			if (this.currentdata != null) {
				return (this.currentdata as QuestList).isEnabled;
			} else if ((d = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Dungeon) != null) {
				return (d.currentdata as QuestList).isEnabled;
			} else {
				return false;
			}
		};
		// Precondition: this component has data, or the parent has a same-type component that
		// carries data.
		QuestList shown = (this.currentdata ?? (this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Dungeon).currentdata) as QuestList;
		new LPDNGUI().Ready(this.transform.parent, new UriElement {
			APEvent = this.GetType().ToString(),
			UILabel = shown.name,
			UIButton_isEnabled = isEnabled().ToString(),
		}).Execute(this.gameObject);
		Transform map = this.transform.parent;
		// isEnabled is evaluated again here. It reads the same data, so this branch matches the
		// flag passed to LPDNGUI.
		if (isEnabled()) {
			QuestList data = shown;

			// button label
			UILabel label = map.GetComponentInChildren<UILabel>();
			if (label != null) {
				label.text = data.name;
			}

			// icon
			Transform spot = map.transform.Find("spot");
			if (spot != null) {
				// For an integer id, {0:d4} pads to four digits: 7 gives quest_0007, while 12345
				// stays quest_12345.
				string iconName = string.Format("quest_{0:d4}", data.inventoryId);
				Transform icon = spot.Find("icon");
				if (icon != null) {
					UIAtlas atlas = new FactoryPrefabFromAssetBundle().
						load<UIAtlas>(LoaderSetting.battleicon_asset, "UI_Atlas_BattleIcon");
					UISprite tiny = icon.gameObject.GetComponent<UISprite>();
					tiny.atlas = atlas;
					tiny.spriteName = iconName;
					UIButton[] buttons = spot.GetComponents<UIButton>();
					foreach (UIButton button in buttons) {
						// Only buttons whose tween target is the icon get all four state sprites,
						// so the icon keeps the same art when hovered, pressed or disabled.
						if (button.tweenTarget.name == icon.name) {
							button.normalSprite = iconName;
							button.disabledSprite = iconName;
							button.hoverSprite = iconName;
							button.pressedSprite = iconName;
						}
					}
				}
			}
			SetupEventIcon(map.gameObject, data.getBootType);
		} else {
			// button label
			UILabel label = map.GetComponentInChildren<UILabel>();
			if (label != null) {
				label.text = string.Format("？？？？");
			}

			// icon
			Transform spot = map.transform.Find("spot");
			if (spot != null) {
				// Disabled quests use the fixed quest_0000 sprite and leave the button state
				// sprites unchanged.
				string iconName = string.Format("quest_0000");
				Transform icon = spot.Find("icon");
				if (icon != null) {
					UIAtlas atlas = new FactoryPrefabFromAssetBundle().
						load<UIAtlas>(LoaderSetting.battleicon_asset, "UI_Atlas_BattleIcon");
					UISprite tiny = icon.gameObject.GetComponent<UISprite>();
					tiny.atlas = atlas;
					tiny.spriteName = iconName;
				}
			}
		}
	}

	/// <summary>
	/// Shows at most one of the four boost markers, chosen by type; for example, exp shows only
	/// event_EXP. All four children must exist under parent. A type outside these five cases
	/// changes nothing.
	/// </summary>
	public static void SetupEventIcon(GameObject parent, QuestList.boostTypeEnum type) {
		Transform drop = parent.transform.Find("event_drop");
		Transform ap = parent.transform.Find("event_AP");
		Transform exp = parent.transform.Find("event_EXP");
		Transform coin = parent.transform.Find("event_coin");

		switch (type) {
		case QuestList.boostTypeEnum.none:
			drop.gameObject.SetActive(false);
			ap.gameObject.SetActive(false);
			exp.gameObject.SetActive(false);
			coin.gameObject.SetActive(false);
			break;

		case QuestList.boostTypeEnum.ap:
			drop.gameObject.SetActive(false);
			ap.gameObject.SetActive(true);
			exp.gameObject.SetActive(false);
			coin.gameObject.SetActive(false);
			break;

		case QuestList.boostTypeEnum.drop:
			drop.gameObject.SetActive(true);
			ap.gameObject.SetActive(false);
			exp.gameObject.SetActive(false);
			coin.gameObject.SetActive(false);
			break;

		case QuestList.boostTypeEnum.exp:
			drop.gameObject.SetActive(false);
			ap.gameObject.SetActive(false);
			exp.gameObject.SetActive(true);
			coin.gameObject.SetActive(false);
			break;

		case QuestList.boostTypeEnum.money:
			drop.gameObject.SetActive(false);
			ap.gameObject.SetActive(false);
			exp.gameObject.SetActive(false);
			coin.gameObject.SetActive(true);
			break;
		}
	}
}
