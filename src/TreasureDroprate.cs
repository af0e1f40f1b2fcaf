using UnityEngine;

/// <summary>
/// Chest drop weights per grade. Each value is a percentage from 0 to 100.
/// </summary>
public class TreasureDroprate : ISetting
{
	//						enum.txt 参照
	public int				gold	{ get ; set ; }	//1	ドロップ確率（金）	0～(100%)	ai_list/treasure.csv (チェスト確率) から参照
	public int				silver	{ get ; set ; }	//2	ドロップ確率（銀）	0～(100%)	ai_list/treasure.csv (チェスト確率) から参照
	public int				bronze	{ get ; set ; }	//3	ドロップ確率（銅）	0～(100%)	ai_list/treasure.csv (チェスト確率) から参照
}
