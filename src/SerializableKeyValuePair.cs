/*
 * Holds one key and one value as public fields, so Unity can serialize the pair and show it in the
 * inspector, for example inside a list.
 */
using UnityEngine;

[System.Serializable]
public class SerializableKeyValuePair<TKey, TValue>
{
	[SerializeField]
	public TKey Key;
	[SerializeField]
	public TValue Value;
}
