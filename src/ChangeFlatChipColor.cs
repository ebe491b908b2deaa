/*
 * Swaps a chip sprite to one of six flat-coin colour variants chosen by index, through the
 * SpriteChange base class's SetSprite.
 */
using UnityEngine;

public class ChangeFlatChipColor : SpriteChange
{
    public string GetColor(int colorIndex)
    {
        string tempColorSprite = string.Empty; 
        // Index 0 is the plain sprite and 1 to 5 are blue, red, purple, black and yellow; any
        // other index returns string.Empty.
        switch (colorIndex)
        {
            case 0:
                tempColorSprite = "Sprite_CoinLayingFlat";
                break;
            case 1:
                tempColorSprite = "Sprite_CoinLayingFlat_blue";
                break;
            case 2:
                tempColorSprite = "Sprite_CoinLayingFlat_red";
                break;
            case 3:
                tempColorSprite = "Sprite_CoinLayingFlat_purple";
                break;
            case 4:
                tempColorSprite = "Sprite_CoinLayingFlat_black";
                break;
            case 5:
                tempColorSprite = "Sprite_CoinLayingFlat_yellow";
                break;
        }
        return tempColorSprite;
    }

    public void ChangeColor(int colorIndex)
    {
        SetSprite(GetColor(colorIndex));
    }
}
