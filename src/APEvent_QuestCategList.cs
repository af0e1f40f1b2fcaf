/*
 * Quest category buttons. On Start, the category comes from this component's own data or, failing
 * that, from a same-type component on the parent. That enabled flag configures the button through
 * LPDNGUI, and then each child label is filled. Clicking passes the category to the dungeon
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class APEvent_QuestCategList : IAPEvent_Lobby_Dungeon {
	private enum label_type {
		Label_area,
		Label_name
	}

	/// <summary>
	/// Format strings keyed by label name: the area label shows data.index and the name label shows
	/// data.name.
	/// </summary>
	Dictionary<label_type, string> labels;
	public APEvent_QuestCategList() {
		this.labels = new Dictionary<label_type, string> {
			{ label_type.Label_area, "第{0}章" },
			{ label_type.Label_name, "{0}" }
		};
	}

	private void OnClick() {
		QuestCategList list = this.currentdata as QuestCategList;
		if (list != null) {
			APEvent_Lobby_Dungeon.Event_Select_ChangeCategory(this.currentdata as QuestCategList);
		}
	}

	void Start() {
		Func<bool> isEnabled = delegate() {
			IAPEvent_Lobby_Dungeon d;
			if (this.currentdata != null) {
				return (this.currentdata as QuestCategList).isEnabled;
			} else if ((d = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Dungeon) != null) {
				return (d.currentdata as QuestCategList).isEnabled;
			} else {
				return false;
			}
		};
		new LPDNGUI().Ready(this.transform.parent, new UriElement {
			APEvent = this.GetType().ToString(),
			UIButton_isEnabled = isEnabled().ToString()
		}).Execute(this.gameObject);
		IAPEvent_Lobby_Dungeon parent = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Dungeon;
		// Own data takes priority over the parent's; with neither, the labels are left untouched.
		QuestCategList data = (this.currentdata ?? (parent != null ? parent.currentdata : null)) as QuestCategList;
		if (data == null) {
			return;
		}
		foreach (UILabel label in this.gameObject.GetComponentsInChildren<UILabel>()) {
			if (label_type.Label_area.ToString() == label.name) {
				// Every child label's name must be a label_type member, or Enum.Parse throws. For
				// example, Label_area with index 3 gets the area format filled with 3.
				label.text = string.Format(labels[(label_type)Enum.Parse(typeof(label_type), label.name)], data.index);
			} else {
				label.text = string.Format(labels[(label_type)Enum.Parse(typeof(label_type), label.name)], data.name);
			}
		}
	}
}
