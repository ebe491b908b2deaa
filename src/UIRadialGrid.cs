// Lays its active children out on a circle, one every 360/count degrees from startAngle, each turned
// to face outwards when rotateChildren is set (wheel wedges).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIRadialGrid : MonoBehaviour
{
	public float radius = 200f;
	// Angle of the first child, in degrees counter-clockwise from the right.
	public float startAngle = 90f;
	public bool clockwise = true;
	public bool rotateChildren = true;
	public bool sorted = false;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (sorted)
		{
			children = children.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		}
		if (children.Count == 0)
		{
			return;
		}
		float step = 360f / children.Count * (clockwise ? -1f : 1f);
		for (int i = 0; i < children.Count; i++)
		{
			float angle = startAngle + step * i;
			float radians = angle * Mathf.Deg2Rad;
			Transform child = children[i];
			child.localPosition = new Vector3(Mathf.Cos(radians) * radius, Mathf.Sin(radians) * radius, child.localPosition.z);
			if (rotateChildren)
			{
				child.localRotation = Quaternion.Euler(0f, 0f, angle - 90f);
			}
		}
	}
}
