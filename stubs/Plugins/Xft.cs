// Stand-in for the Xffect (Xft) effect plug-in: LocationNavigation names its namespace in a using line but uses none of its types, so it holds nothing.
namespace Xft
{
	internal static class NamespaceMarker
	{
	}
}
