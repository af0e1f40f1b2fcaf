using UnityEngine;


using ActionsOfVALVORIA;

/// <summary>
/// VALVORIABg.
/// 背景を描画する
/// </summary>
public class VALVORIABg : VALVORIADefault
{
	public VALVORIABg()
		:base()
	{
	}
}
