/*
 * Empty Lobby_MonsterShinka screen type relying entirely on Lobby_Basic.
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_MonsterShinka : Lobby_Basic<Lobby_MonsterShinka> {
}
