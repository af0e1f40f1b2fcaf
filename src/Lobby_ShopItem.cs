/*
 * Empty shop item screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_ShopItem : Lobby_Basic<Lobby_ShopItem>{
}
