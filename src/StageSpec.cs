/// <summary>
/// The stage named by a story element (for example in the prologue), kept for the scene that
/// follows.
/// </summary>
public static class StageSpec
{
	public static string stagename;
}
