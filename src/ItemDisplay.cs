/*
 * Shows one store item: a value label, sprites switched per consumable and package scale, and
 * UITextures loaded from Resources under "currencies/". GetTextureName builds the resource name
 * that SetSprite loads; it is public and static. ForceTexture loads an explicit name instead. Show
 * and Hide toggle the whole GameObject.
 */
using UnityEngine;

public class ItemDisplay : MonoBehaviour
{
    [SerializeField]
    private UILabel itemValue;

    [SerializeField]
    private VariableGameBasedSprite[] itemSprites;

    [SerializeField]
    private UITexture[] textures;

    public void SetValue(string value)
    {
        // A missing label is allowed; the value is then dropped.
        if (null != itemValue)
        {
            itemValue.text = value;
        }
    }

    public void SetSprite(Consumable consumable, int packageScale)
    {
        if (itemSprites.Length > 0)
        {
            for (int i = 0; i < itemSprites.Length; i++)
            {
                itemSprites[i].ChangeSprite(consumable, packageScale);
            }
        }

        Texture replacementTexture = null;

        // The texture is loaded once and shared by every UITexture. If loading fails, the load is
        // retried, and logged, for each remaining UITexture.
        foreach (UITexture texture in textures)
        {
            if (replacementTexture == null)
            {
                replacementTexture = GetTexture(consumable, packageScale);
            }

            if (replacementTexture)
            {
                texture.mainTexture = replacementTexture;
                texture.MakePixelPerfect();

                // One-unit coin packages are drawn at 70% of the scale the transform already has.
                if (packageScale == 1 && consumable == Consumable.COINS)
                {
                    texture.transform.localScale = texture.transform.localScale * 0.7f;
                }
            }
        }
    }

    public void ForceTexture(string textureName)
    {
        Texture replacementTexture = null;
        for (int i = 0; i < textures.Length; i++)
        {            

            if (replacementTexture == null)
            {
                replacementTexture = GetTexture(textureName);
            }

            if (replacementTexture)
            {
                textures[i].mainTexture = replacementTexture;
                textures[i].MakePixelPerfect();
            }
        }
    }

    public static string GetTextureName(Consumable consumable, int packageScale)
    {
        string currencyThemeSuffix = App.Configuration.storeConfig.CurrencyTheme.GetCurrencySpriteSuffix();
        // Scale is capped at 6: a package scale of 9 gives "_6", and 2 gives "_2".
        string scaleSuffix = "_" + Mathf.Min(packageScale, 6);

        // Only coins use the theme and scale suffixes; every other consumable maps to its bare
        // enum name.
        if (consumable != Consumable.COINS)
        {
            currencyThemeSuffix = string.Empty;
            scaleSuffix = string.Empty;
        }

        return consumable.ToString() + currencyThemeSuffix + scaleSuffix;
    }

    private Texture GetTexture(Consumable consumable, int packageScale)
    {
        string path = "currencies/" + GetTextureName(consumable, packageScale);
        Texture loadedTexture = Resources.Load(path) as Texture;
        // A missing resource logs its path and returns null, and callers then skip the assignment.
        if (loadedTexture == null)
        {
            Debug.LogError("could not find: " + path);
        }
        return loadedTexture;
    }

    private Texture GetTexture(string forcedTextureName)
    {
        string path = "currencies/" + forcedTextureName;
        Texture loadedTexture = Resources.Load(path) as Texture;
        if (loadedTexture == null)
        {
            Debug.LogError("could not find: " + path);
        }
        return loadedTexture;
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }
}
