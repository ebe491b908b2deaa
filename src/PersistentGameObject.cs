// A root object that stays across scene loads; when a scene brings a second one of the same kind,
// the newcomer removes itself so the first stays.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PersistentGameObject : MonoBehaviour
{
	private static readonly Dictionary<Type, PersistentGameObject> kept = new Dictionary<Type, PersistentGameObject>();

	protected virtual void Awake()
	{
		PersistentGameObject first;
		if (kept.TryGetValue(GetType(), out first) && first != null && first != this)
		{
			Destroy(gameObject);
			return;
		}
		kept[GetType()] = this;
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
	}
}
