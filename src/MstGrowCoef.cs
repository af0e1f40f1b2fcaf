/*
 * Loads growth coefficients with the default loader. Each row holds fast, normal and slow values
 * for six numbered slots, eighteen integers in all, and MstGrowCoefGetter reads them.
 */
using System;
using UnityEngine;

public class LoadJsons_MstGrowCoef : ILoadJsonUserDefault<MstGrowCoef>
{
}

[Serializable]
public class MstGrowCoef:ISetting
{
    /// <summary>
    /// Fields run in slot order, fast then normal then slow, so fast_2 follows slow_1.
    /// </summary>
    public int fast_1 {get;set;}
    public int normal_1 {get;set;}
    public int slow_1 {get;set;}
    public int fast_2 {get;set;}
    public int normal_2 {get;set;}
    public int slow_2 {get;set;}
    public int fast_3 {get;set;}
    public int normal_3 {get;set;}
    public int slow_3 {get;set;}
    public int fast_4 {get;set;}
    public int normal_4 {get;set;}
    public int slow_4 {get;set;}
    public int fast_5 {get;set;}
    public int normal_5 {get;set;}
    public int slow_5 {get;set;}
    public int fast_6 {get;set;}
    public int normal_6 {get;set;}
    public int slow_6 {get;set;}
}
public class MstGrowCoefGetter : ISettingGetter<MstGrowCoef>{
}
