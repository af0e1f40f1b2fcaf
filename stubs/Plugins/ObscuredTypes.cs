// Stand-in for the CodeStage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the payment screens name its namespace in a using line but use none of its types, so it holds nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class NamespaceMarker
	{
	}
}
