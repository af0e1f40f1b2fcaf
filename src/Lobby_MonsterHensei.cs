/*
 * Empty Lobby_MonsterHensei screen type relying entirely on Lobby_Basic.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_MonsterHensei : Lobby_Basic<Lobby_MonsterHensei> {
}
