// Stand-in for Unity's Transform: the parent and child tree, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds local position, rotation and scale per transform and derives world values by walking
	/// up parentInternal; SetParent moves a transform between its parent's children and
	/// Engine.roots, optionally rewriting local values so the world pose stays.
	/// </summary>
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		public bool hasChanged { get; set; }

		public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
		public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentInternal == null ? lp : parentInternal.TransformPoint(lp); }
			set { localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentInternal == null ? lr : parentInternal.rotation * lr; }
			set { localRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentInternal == null ? ls : Vector3.Scale(parentInternal.lossyScale, ls); } }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 r = Quaternion.Inverse(rotation) * v, s = lossyScale;
			return new Vector3(Div(r.x, s.x), Div(r.y, s.y), Div(r.z, s.z));
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		public Transform parent { get { return parentInternal; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentInternal) return;
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = owner.activeInHierarchy;
			if (parentInternal != null) parentInternal.children.Remove(this);
			else Engine.roots.Remove(owner);
			parentInternal = p;
			if (p != null) p.children.Add(this);
			else if (!owner.isAsset) Engine.roots.Add(owner);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
			}
			if (wasActive != owner.activeInHierarchy) Engine.RefreshTree(owner);
		}
		public Transform root { get { Transform t = this; while (t.parentInternal != null) t = t.parentInternal; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Enumerates a copy of the children taken now, so reparenting during a loop still visits
		/// every original child; Unity's enumerator reads children live by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// A name, or a path of names separated by '/', below this transform.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children) if (c.owner.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
