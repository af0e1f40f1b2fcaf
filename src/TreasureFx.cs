using UnityEngine;

/// <summary>
/// Per-grade chest effect IDs, each paired with the name of its effect setting.
/// </summary>
public class TreasureFx : ISetting
{
	//						enum.txt 参照
	public string			gold	{ get ; set ; }	//0	金チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
	public string			silver	{ get ; set ; }	//0	銀チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
	public string			bronze	{ get ; set ; }	//0	銅チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
	//						ai_list/fx_settings.csv
	public string			setting_name_gold	{ get ; set ; }	//0	金チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
	public string			setting_name_silver	{ get ; set ; }	//0	銀チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
	public string			setting_name_bronze	{ get ; set ; }	//0	銅チェスト演出ID	excel_files/particle_types.xlsx参照	ai_list/fx_settings.csv
}
