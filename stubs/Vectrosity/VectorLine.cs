// Stand-in for Vectrosity's VectorLine: keeps its points, colour and width on a line object; draws nothing.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		public static int vectorLayer3D;
		static Camera camera3D;

		public readonly GameObject vectorObject;
		public float lineWidth;
		readonly Vector3[] points3;
		readonly Material material;
		readonly LineType lineType;
		readonly Joins joins;
		Color color;
		float textureScale;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			vectorObject = new GameObject("Vector " + name);
			vectorObject.layer = vectorLayer3D;
			points3 = points;
			this.color = color;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
		}

		public static void SetCamera3D(Camera camera) { camera3D = camera; }

		public void Draw3D() { }

		public void SetColor(Color color) { this.color = color; }

		/// <summary>
		/// Only the scale is kept and the transform goes unused, while in Vectrosity the two set
		/// how often the line's texture repeats along it.
		/// </summary>
		public void SetTextureScale(Transform transform, float scale) { textureScale = scale; }
	}
}
