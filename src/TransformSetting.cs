// A stored local position, rotation (Euler angles) and scale to put a transform back to.
using System;
using UnityEngine;

[Serializable]
public class TransformSetting
{
	public Vector3 position = Vector3.zero;
	public Vector3 rotation = Vector3.zero;
	public Vector3 scale = Vector3.one;
}
