/*
 * Variant whose setParams files each element of a loaded JsonData array in the extension table
 * under its "index" value, and whose Load uses LoadJsonsPlaneType.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// JSON class から汎用テーブルへ登録
/// </summary>
public abstract class ILoadJsonUserPlaneType<T> : ILoadJsonUserDefault<T> where T : class, new()
{
	
	private static readonly string json_index = "index";
	public override void setParams<Tresult> (Tresult val)
	{
		if (!isLoaded ()) {
			foreach (JsonData data in val as JsonData) {
				Add<JsonData> ((string)data [json_index], data);
			}
		}
		base.setParams (val);
	}

	public override void Load ()
	{
		Load<T, LoadJsonsPlaneType> (getApiName ());
	}
}
