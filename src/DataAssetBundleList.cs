using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The asset bundles the game knows from its bundle lists, for a layout's databind (the asset
/// bundle viewer lists one item per bundle, named after it). Only names starting with the given
/// prefix are listed; an empty prefix lists them all.
/// </summary>
public class DataAssetBundleList : DataAccess
{
	private string prefix;

	public DataAssetBundleList(string prefix)
	{
		this.prefix = prefix ?? string.Empty;
	}

	public override void setData(Dictionary<int, string> data)
	{
	}

	public override Dictionary<int, string> getData()
	{
		var names = AssetBundleDLFromXML.getAssets().Keys.Where(c => c.StartsWith(prefix)).OrderBy(c => c).ToList();
		var data = new Dictionary<int, string>();
		for (int i = 0; i < names.Count; i++)
		{
			data[i] = names[i];
		}
		return data;
	}
}
