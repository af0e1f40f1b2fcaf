using System;
using CommonEnum;
using Fenvino.OssUtil;
using MasterClassTable;
using Message;
using Network;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Monster sale screen that adds nothing to Lobby_Basic.
/// </summary>
public class Lobby_MonsterSale : Lobby_Basic<Lobby_MonsterSale> {
}
