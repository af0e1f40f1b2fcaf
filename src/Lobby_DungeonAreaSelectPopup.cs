/*
 * Popup that, after the base post-action, subscribes a handler so that each OnLoaded event calls
 * repositionNow.
 */
using UnityEngine;

public class Lobby_DungeonAreaSelectPopup: Lobby_Basic<Lobby_DungeonAreaSelectPopup> {
	public override void AutoComponentPostAction()
	{
		base.AutoComponentPostAction();
		
		this.OnLoaded += delegate {
			this.repositionNow();
		};
	}
}
