/*
 * Serializable pair of a Transform and the TransformSetting applied to it.
 */
using UnityEngine;
using System;
[Serializable]
public class ObjectTransformPair : SerializableKeyValuePair<Transform, TransformSetting>
{
}
