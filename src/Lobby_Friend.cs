/*
 * Friend lobby screen; its Update body is empty, so it adds no per-frame work.
 */
using UnityEngine;

public class Lobby_Friend : Lobby_Basic<Lobby_Friend> {
	void Update() {
	}
}
