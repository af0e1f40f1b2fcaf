/*
 * Empty shop exchange screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_ShopExchange : Lobby_Basic<Lobby_ShopExchange> {
}
