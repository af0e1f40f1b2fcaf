using System;

/// <summary>
/// A row of the Monster menu's own table, loaded with its screen; no code reads a column of it.
/// </summary>
[Serializable]
public class LobbyMonster : ISetting
{
}
