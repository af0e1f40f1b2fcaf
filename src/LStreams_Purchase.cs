/*
 * Holds purchase limits and a JSON loader whose GetSetting reads the entry stored under key "0".
 */
using UnityEngine;
using System;

[Serializable]
public class PurchaseSetting : ISetting
{
    public int max_paid_point { get; set; }
    public int paid_limit_tier1 { get; set; }
    public int paid_limit_tier2 { get; set; }
}

public class LoadJsons_PurchaseSetting : ILoadJsonUserDefault<PurchaseSetting>
{
    public PurchaseSetting GetSetting()
    {
        return Get<PurchaseSetting>("0");
    }
}
