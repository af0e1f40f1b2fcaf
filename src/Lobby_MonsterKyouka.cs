using System;
using Awaken;
using CommonEnum;
using Fenvino.OssUtil;
using LitJson;
using MasterClassTable;
using Network;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Monster screen that adds nothing to Lobby_Basic.
/// </summary>
public class Lobby_MonsterKyouka : Lobby_Basic<Lobby_MonsterKyouka> {
}
