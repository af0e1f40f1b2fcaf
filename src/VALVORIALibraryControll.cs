using UnityEngine;

using ActionsOfVALVORIA;

/// <summary>
/// Loader with no behaviour beyond VALVORIADefault.
/// </summary>
public class VALVORIALibraryControll : VALVORIADefault
{
	public VALVORIALibraryControll()
		:base()
	{
	}
}
