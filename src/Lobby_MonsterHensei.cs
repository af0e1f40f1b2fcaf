using System;
using CommonEnum;
using Fenvino.Application;
using Fenvino.Graphics;
using Fenvino.OssUtil;
using MasterClassTable;
using Message;
using Network;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Monster team screen that adds nothing to Lobby_Basic.
/// </summary>
public class Lobby_MonsterHensei : Lobby_Basic<Lobby_MonsterHensei> {
}
