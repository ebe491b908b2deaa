// The game's Transform helpers: destroy all children, or get a component and add it when missing.
using UnityEngine;

public static class TransformExtensions
{
	public static void DestroyChildren(this Transform transform)
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(transform.GetChild(i).gameObject);
		}
	}

	public static T GetOrAddComponent<T>(this Transform transform) where T : Component
	{
		T component = transform.GetComponent<T>();
		if (component == null)
		{
			component = transform.gameObject.AddComponent<T>();
		}
		return component;
	}
}
