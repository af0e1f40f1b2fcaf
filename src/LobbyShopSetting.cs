/*
 * Serializable setting that holds lobby shop inventory sizes and two paid limit tiers.
 */
using System;

using UnityEngine;

[Serializable]
public class LobbyShopSetting : ISetting
{
    public int add_inventory { get; set; }
    public int max_inventory { get; set; }
    public int paid_limit_tier1 { get; set; }
    public int paid_limit_tier2 { get; set; }
}
