/*
 * Holds the outcome of a sale: an error code and log, money and rare points, the deleted ids and
 * the raw sale log as JSON.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// コード
/// </summary>
public class JsonData_SellInventoryResult : JsonData { }
[Serializable]
public class SellInventoryResult : ISetting
{
    public int errorCode { get; set; }
    public string errorLog { get; set; }
    public int money { get; set; }
    public int rarePoint { get; set; }
    public int[] deleteIds { get; set; }
    public JsonData sellInventoryLog { get; set; }
}
