/*
 * Loads lobby hint entries with the default JSON loader and no custom behaviour; each entry holds
 * display assets, a link target, its condition and two counts.
 */
using UnityEngine;
using System;

/// <summary>
/// トップヒントロード
/// </summary>
public class LoadJsons_LobbyOtherHint : ILoadJsonUserDefault<LobbyOtherHint>
{  
}
[Serializable]
public class LobbyOtherHint : ISetting
{
    public string name { get; set; } //名前
    public string assetbundle { get; set; } //アセットバンドル
    public string resource { get; set; } //リソース
    public string url { get; set; } //遷移先
    public string trigger { get; set; } //遷移条件
    public int scroll_on_count { get; set; } //スクロールで何秒に一回切り替わるか
    public int dummy_count { get; set; } //配置数
}
