/*
 * Requests the card library state with no parameters and parses the response into
 * TrnMonsterLibrary rows, read through a getter keyed on the same JSON type.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// コード
/// </summary>
public class JsonData_TrnMonsterLibrary : JsonData { }

public class LoadJsons_TrnMonsterLibrary : ILoadJsonUserNlib<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>
{
    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName()
    {
        // The request goes to GetLibraryId, not to an API named after the class.
        return ApiTarget.Name.GetLibraryId.ToString();
    }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        return param;
    }

    // 各レスポンスにパラメータがあればこの中でセット
    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
    }
}
[Serializable]
public class TrnMonsterLibrary : ISetting
{
    public int getState;
}
public class TrnMonsterLibraryGetter : ISettingGetter<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>
{
}
