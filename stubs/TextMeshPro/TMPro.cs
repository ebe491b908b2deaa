// Stand-in for TextMeshPro: the game only imports the TMPro namespace, so it holds no public types.
namespace TMPro
{
	internal static class TMP_Namespace { }
}
