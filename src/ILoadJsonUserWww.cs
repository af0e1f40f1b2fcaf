using UnityEngine;
using LitJson;
#pragma warning disable 0168
/// <summary>
/// JSONローダーされた結果を格納する 基底クラス
/// </summary>
public abstract class ILoadJsonUserWww<T>: ILoadJsonUserDefault<T> where T : class
{
}
