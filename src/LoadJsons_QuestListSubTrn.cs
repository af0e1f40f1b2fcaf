/*
 * Fetches per-player quest progress from GetQuestList for the chosen category. Before each reply
 * is mapped to QuestListSubTrn, setParamPreFilter turns each raw challengeFlag object into a
 * ChallengeFlags shape. setParamExtension then copies questId into index. setCategory must be
 * called before the request, because the posted type comes from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;


public class LoadJsons_QuestListSubTrn : ILoadJsonUserNlib<JsonData_QuestListSubTrn, QuestListSubTrn>
{

    /// <summary>
    /// Never reassigned in this class, so every request posts map_id 1.
    /// </summary>
    private int map_id = 1;

    /// <summary>
    /// クエスト一覧を取得するAPIのParameterにて、
    /// 必要になるカテゴリ情報を設定する
    /// </summary>
    public QuestDataCombine target_quest_data;

    public void setCategory(QuestDataCombine quest)
    {
        this.target_quest_data = quest;
    }

    public readonly string REMOVE_JSON_PARAMS = " gone ";


    public override string getMyApiName()
    {
        return ApiTarget.Name.GetQuestList.ToString ();
    }

    protected override void setParamExtension(ref ISetting val)
    {
        var param = (object)val as QuestListSubTrn;
        param.index = param.questId;
        val = param;
        base.setParamExtension(ref val);
    }


    public override void OnError(object message)
    {
        Debug.LogWarning("www.error : {0}", message);
        base.OnError(message);

    }


    /// <summary>
    /// LoadJsonNlibと異なる部分
    /// </summary>
    protected override Dictionary<string, object> getNlibPostParameter()
    {

        Dictionary<string, object> param = new Dictionary<string, object>();

        param.Add("map_id", this.map_id);

        param.Add("type", this.target_quest_data.categ.type);


        return param;
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        var json = (object)val as LitJson.JsonData;

        val = (Tresult)(object)json;

    }


    /// <summary>
    /// Example: challengeFlag {"1":true,"2":false,"3":true} becomes {gold:true, silver:false,
    /// bronze:true}. If the key is missing, or any of "1" to "3" cannot be read as a bool, the
    /// catch leaves that entry's raw value in place, and the remaining entries are still converted.
    /// </summary>
    protected override JsonData setParamPreFilter(JsonData val)
    {
        var chflags = "challengeFlag";



        foreach(JsonData v in val)
        {

            Func<JsonData, int, bool> assign = (json, idx) =>
                string.IsNullOrEmpty(json.ToJson()) ? false : ((bool)json[idx.ToString()]);

            var flags = new ChallengeFlags();


            try
            {

                var chValue = (JsonData)v[chflags];

                flags.gold = assign(chValue, 1);
                flags.silver = assign(chValue, 2);
                flags.bronze = assign(chValue, 3);


                v[chflags] = JsonMapper.ToObject( JsonMapper.ToJson(flags) );

            }
            catch(Exception)
            {
                // 試した所で誰も取らないので何もしない
            }

        }



        return val;

    }

}
