// A sprite that shows the running game's art for a store item (credits, keys, power-ups, eggs),
// sized by the package scale.
using UnityEngine;

public class VariableGameBasedSprite : MonoBehaviour
{
	public enum VariableSpriteType
	{
		credits,
		keys,
		powerups,
		eggs,
	}

	public UISprite sprite;

	public void ChangeSprite(VariableSpriteType type, int packageScale)
	{
		SetSpriteName(SpriteName(type.ToString(), packageScale));
	}

	public void ChangeSprite(Consumable consumable, int packageScale)
	{
		SetSpriteName(SpriteName(consumable.ToString(), packageScale));
	}

	// "credits" + the currency theme's suffix + "_" + scale (1 to 6), e.g. "credits_gold_3".
	private static string SpriteName(string item, int packageScale)
	{
		string suffix = App.Configuration != null && App.Configuration.storeConfig != null ? App.Configuration.storeConfig.CurrencyTheme.GetCurrencySpriteSuffix() : string.Empty;
		return item + suffix + "_" + Mathf.Clamp(packageScale, 1, 6);
	}

	private void SetSpriteName(string spriteName)
	{
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}
}
