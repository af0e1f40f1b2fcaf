/*
 * Empty monster sale screen type; all behavior comes from Lobby_Basic.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_MonsterSale : Lobby_Basic<Lobby_MonsterSale> {
}
