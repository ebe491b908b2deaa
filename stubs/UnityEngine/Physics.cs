// Stand-in for Unity's physics components (colliders, hinge joint) and hit record: values kept, nothing simulated.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
		// The local box carried to world space by the transform's position and scale.
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class MeshCollider : Collider { }

	public struct JointSpring
	{
		public float spring, targetPosition;
	}

	public class HingeJoint : Component
	{
		public bool useSpring;
		public JointSpring spring;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
