// Points the avatar reference atlas at the current theme's avatars and names the avatar sprite for an avatar index.
using UnityEngine;

public class AvatarAtlasLoader : AtlasLoader
{
	public static AvatarAtlasLoader Instance { get; private set; }

	public UIAtlas AvatarsAtlas
	{
		get { return referenceAtlas; }
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	protected override void LoadCorrectAtlas()
	{
		if (referenceAtlas == null || GameColorTheme.currentGameColorTheme == null || GameColorTheme.currentGameColorTheme.avatarsAtlas == null)
		{
			return;
		}
		referenceAtlas.replacement = GameColorTheme.currentGameColorTheme.avatarsAtlas;
		referenceAtlas.MarkAsDirty();
	}

	/// <summary>The avatar sprite at that index, wrapping past the end; empty when the atlas has none.</summary>
	public string GetSpriteFromIndex(decimal index)
	{
		if (referenceAtlas == null || referenceAtlas.spriteList.Count == 0)
		{
			return string.Empty;
		}
		int count = referenceAtlas.spriteList.Count;
		int i = ((int)index % count + count) % count;
		return referenceAtlas.spriteList[i].name;
	}
}
