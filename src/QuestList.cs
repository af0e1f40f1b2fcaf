/*
 * Defines the row types for the quest list and its sub list, each with its own default loader.
 * Both keep the boost type as an int and expose it as an enum through getBootType.
 */
using System;
using LitJson;
using UnityEngine;

public class LoadJsons_AdvList : ILoadJsonUserDefault<QuestList_001>{
}

[Serializable]
public class QuestList_001 : QuestInfo {
    
    public enum boostTypeEnum{
        none,
        exp,
        drop,
        money,
        ap
    }
    
    public string name{get;set;}    //クエスト名
    public bool isEnabled{get;set;}
    public bool nextFlag{get;set;}
    public MyDateTime endDate{get;set;}
    public int boostType{get;set;}
    public int inventoryId{get;set;}
    /// <summary>
    /// Enum.Parse reads the number's text, so boostType 2 gives drop; a number with no matching
    /// member does not throw but yields an undefined enum value.
    /// </summary>
    public QuestList_001.boostTypeEnum getBootType{get{return (QuestList_001.boostTypeEnum)Enum.Parse(typeof(QuestList_001.boostTypeEnum),boostType.ToString());}}
}

public class LoadJsons_AdvSubList : ILoadJsonUserDefault<QuestListSub_001> {
}

[Serializable]
public class QuestListSub_001 : QuestInfo{
    /// <summary>
    /// Starts as an empty ChallengeFlags rather than null on a new instance.
    /// </summary>
    public ChallengeFlags challengeFlags = new ChallengeFlags();
    
    public string name{get;set;}
    public int level{get;set;}//エリアに対応する推奨レベル
    public int stamina{get;set;}
    public string remain{get;set;}
    public int clear{get;set;}
    public int playCount{get;set;}
    public int boostType{get;set;}  //ブーストタイプ
    public int element{get;set;}  //属性
    public bool current{get;set;}   //現在の進行エリアかどうか
    public bool isEnabled{get;set;}
    public bool active{get;set;}
    public QuestList.boostTypeEnum getBootType{get{return (QuestList.boostTypeEnum)Enum.Parse(typeof(QuestList.boostTypeEnum),boostType.ToString());}}
}
