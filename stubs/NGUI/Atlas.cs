// Stand-in for NGUI 2.x UIAtlas, UIFont and BetterList: an atlas holds a list of named sprites (or defers to its replacement); nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
	public Material spriteMaterial { get { return mReplacement != null ? mReplacement.spriteMaterial : material; } set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; } }
	public Texture texture { get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; } }
	public List<Sprite> spriteList { get { return mReplacement != null ? mReplacement.spriteList : sprites; } set { if (mReplacement != null) mReplacement.spriteList = value; else sprites = value; } }

	public Sprite GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in sprites) if (s != null && s.name == name) return s;
		return null;
	}

	/// Names of all sprites, or of those whose name contains match (only the exact one when it exists).
	public BetterList<string> GetListOfSprites(string match = null)
	{
		BetterList<string> list = new BetterList<string>();
		foreach (Sprite s in spriteList)
		{
			if (s == null || string.IsNullOrEmpty(s.name)) continue;
			if (string.IsNullOrEmpty(match)) list.Add(s.name);
			else if (s.name == match) { list.Clear(); list.Add(s.name); return list; }
			else if (s.name.IndexOf(match, StringComparison.OrdinalIgnoreCase) >= 0) list.Add(s.name);
		}
		return list;
	}

	/// Tells the sprites that use this atlas (or one that defers to it) to refresh.
	public void MarkAsDirty()
	{
		// Only sprites are refreshed here, and the replacement atlas is not marked in turn; NGUI's
		// UIAtlas also marks its replacement and refreshes the fonts and labels that use this
		// atlas.
		foreach (UISprite s in FindObjectsOfType<UISprite>())
			for (UIAtlas a = s.atlas; a != null; a = a.replacement)
				if (a == this) { s.MarkAsChanged(); break; }
	}
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] UIFont mReplacement;

	public UIFont replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
	public bool isDynamic { get { return mReplacement != null ? mReplacement.isDynamic : mDynamicFont != null; } }
}

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size;

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, size * 2));
		buffer[size++] = item;
	}
	public bool Contains(T item) { return Array.IndexOf(buffer, item, 0, size) >= 0; }
	public void Clear() { size = 0; }
	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
