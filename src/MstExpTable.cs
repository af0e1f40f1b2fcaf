/*
 * Loads a master table of six integer experience values per row with the default loader and
 * exposes it through a typed getter.
 */
using System;
using UnityEngine;

public class LoadJsons_MstExpTable : ILoadJsonUserDefault<MstExpTable>
{
}

[Serializable]
public class MstExpTable:ISetting
{
    public int exp_table1 {get;set;}
    public int exp_table2 {get;set;}
    public int exp_table3 {get;set;}
    public int exp_table4 {get;set;}
    public int exp_table5 {get;set;}
    public int exp_table6 {get;set;}
}
public class MstExpTableGetter : ISettingGetter<MstExpTable>{
}
