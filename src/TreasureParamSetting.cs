using System;

/// <summary>
/// A treasure kind an enemy can carry (index = a ChrDefine.eTreasure name); an enemy's treasure
/// counts only when its kind has a row.
/// </summary>
[Serializable]
public class TreasureParamSetting : ISetting
{
}
