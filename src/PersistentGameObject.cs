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
		kept.TryGetValue(GetType(), out first);
		if (KeepFirst(ref first, this, true)) kept[GetType()] = this;
	}

	/// Keeps self across scene loads as the first of its kind, a root of its own when unparent is set (else with the root it
	/// stands under); when first is another, self removes itself instead: false.
	public static bool KeepFirst<T>(ref T first, T self, bool unparent) where T : MonoBehaviour
	{
		if (first != null && first != self)
		{
			Destroy(self.gameObject);
			return false;
		}
		first = self;
		if (unparent) self.transform.parent = null;
		DontDestroyOnLoad(self.gameObject);
		return true;
	}
}
