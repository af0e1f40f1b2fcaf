/*
 * Loads three material inventory ids per limit break row, kept as strings, with the default loader
 * and a typed getter.
 */
using System;
using UnityEngine;

public class LoadJsons_MstLimitBreakMaterial : ILoadJsonUserDefault<MstLimitBreakMaterial>
{
}

[Serializable]
public class MstLimitBreakMaterial:ISetting
{
    public string material_inventory_id_1 {get;set;}
    public string material_inventory_id_2 {get;set;}
    public string material_inventory_id_3 {get;set;}
}
public class MstLimitBreakMaterialGetter : ISettingGetter<MstLimitBreakMaterial>{
}
