/// <summary>
/// A banner: the image (a URL for the title's web view, a sprite name in the lobby), its atlas
/// (the click-through URL on the title) and bundle, the state it opens and its kind.
/// </summary>
public class BannerList : ISetting
{
	public string Image { get; set; }
	public string Atlas { get; set; }
	public string Bundle { get; set; }
	public string State { get; set; }
	public int Type { get; set; }
}
