/// <summary>
/// The highlight frames of the lobby tutorial window (LobbyTutorialWindow.setTutorialFrame): the
/// number of the frame part ("part_01".."part_07") to show; Reset shows none.
/// </summary>
public static class TutorialFrameStep
{
	public const int Reset = 0;
	public const int TUTORIAL_PRESENT_ITEMGET_PointButtonTap = 1;
	public const int TUTORIAL_PRESENT_ITEMGET_Receive = 2;
	public const int TUTORIAL_PRESENT_ITEMGET_IconTap = 3;
}
