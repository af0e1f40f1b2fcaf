/*
 * Loads level caps, the limit break count and the limit break parameter rates with the default
 * loader, with a typed getter for reading them.
 */
using System;
using UnityEngine;

public class LoadJsons_MstLevelLimit : ILoadJsonUserDefault<MstLevelLimit> { }

[Serializable]
public class MstLevelLimit : ISetting
{
    public int limit_level1 { get; set; }
    public int limit_level2 { get; set; }
    public int limit_break { get; set; }
    public int limitbreak_param_rate { get; set; }
    public int limitbreak_param_rate_max { get; set; }
}

public class MstLevelLimitGetter : ISettingGetter<MstLevelLimit>
{
}
