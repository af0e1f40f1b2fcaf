// Stand-in for the MiniJSON plug-in: the dungeon sub-menu and the battle system name its namespace in a using line but call none of it (their JSON goes through LitJson), so it holds nothing.
namespace MiniJSON
{
	internal static class NamespaceMarker
	{
	}
}
