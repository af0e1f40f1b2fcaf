// Stand-in for the BestHTTP plug-in: the inquiry, settings, social and Twitter screens name its namespace in a using line but use none of its types, so it holds nothing.
namespace BestHTTP
{
	internal static class NamespaceMarker
	{
	}
}
