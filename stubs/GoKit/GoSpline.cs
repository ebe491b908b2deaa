// Stand-in for GoKit's GoSpline: a path through its nodes, followed along straight segments at even speed.
using System.Collections.Generic;
using UnityEngine;

public class GoSpline
{
	readonly List<Vector3> nodes;

	/// <summary>
	/// useStraightLines is ignored: always straight segments, where GoKit curves through the nodes
	/// otherwise.
	/// </summary>
	public GoSpline(Vector3[] nodes, bool useStraightLines = false) { this.nodes = new List<Vector3>(nodes); }
	public GoSpline(List<Vector3> nodes, bool useStraightLines = false) { this.nodes = new List<Vector3>(nodes); }

	internal Vector3 getPointOnPath(float t)
	{
		if (nodes.Count == 0)
			return Vector3.zero;
		float total = 0f;
		for (int i = 1; i < nodes.Count; i++)
			total += Vector3.Distance(nodes[i - 1], nodes[i]);
		float distance = Mathf.Clamp01(t) * total;
		for (int i = 1; i < nodes.Count; i++)
		{
			float length = Vector3.Distance(nodes[i - 1], nodes[i]);
			if (distance <= length && length > 0f)
				return Vector3.Lerp(nodes[i - 1], nodes[i], distance / length);
			distance -= length;
		}
		return nodes[nodes.Count - 1];
	}
}
