/*
 * At start, sets the object's x and y scale to a symbol's size, with z fixed at 1. The size comes
 * from the sprite's atlas entry when useSpriteSize is on and a sprite with an atlas exists.
 * Otherwise it comes from the current level's symbol width and height, and either source is
 * optionally multiplied by the symbol scale.
 */
using UnityEngine;

public class ScaleToSymbolDimensions : MonoBehaviour {

	public bool includeSymbolScale; 
	public bool useSpriteSize;

	UISprite sprite;

	UISprite Sprite
	{
		get
		{
			// The sprite is looked up once and cached; Width and Height read this property first,
			// so the field is filled before they use it directly.
			if(sprite ==null)
			{
				sprite = transform.GetComponent<UISprite>();
			}
			return sprite;
		}
	}

	void Start () 
	{
		transform.localScale = new Vector3(Width(), Height(), 1);	
	}

	float Width()
	{
		if(Sprite != null && sprite.atlas != null && useSpriteSize)
		{
			if(includeSymbolScale)
			{
				return SpriteSizeX()*LevelManager.CurrentLevel.symbolScale;
			}
			return SpriteSizeX();
		}
		if(includeSymbolScale)
		{
			return LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale;
		}
		return LevelManager.CurrentLevel.symbolWidth;
	}

	float Height()
	{
		if(Sprite != null && sprite.atlas != null && useSpriteSize)
		{
			if(includeSymbolScale)
			{
				return SpriteSizeY()*LevelManager.CurrentLevel.symbolScale;
			}
			return SpriteSizeY();
		}
		if(includeSymbolScale)
		{
			return LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.symbolScale;
		}
		return LevelManager.CurrentLevel.symbolHeight;
	}

	int SpriteSizeX()
	{
		return Mathf.RoundToInt(Mathf.Abs(sprite.atlas.GetSprite(sprite.spriteName).outer.width));
	}
	
	int SpriteSizeY()
	{
		return Mathf.RoundToInt(Mathf.Abs(sprite.atlas.GetSprite(sprite.spriteName).outer.height));
	}
}
