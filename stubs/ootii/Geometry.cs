// Stand-in for ootii's com.ootii.Geometry: the game only imports the namespace, so it holds no public types.
namespace com.ootii.Geometry
{
	internal static class GeometryNamespace { }
}
