/*
 * Stores a chosen number and tints the sprite by range: above 100 gets color1, 51 to 100 gets
 * color2, and 21 to 50 gets color3.
 */
using UnityEngine;

public class ItemNumberChoice : MonoBehaviour
{
	public int number;
	public UILabel label;
	public UISprite sprite;

	public Color color3 = new Color(0.3f, 0.5f, 0.6f);
	public Color color2 = new Color(0.4f, 0.7f, 0.6f);
	public Color color1 = new Color(0.9f, 0.5f, 0.6f);

	public void SetNumber(int num)
	{
		number = num;

		Debug.LogError("FIX FIX - needs converting to c#");
		

		// Numbers of 20 or less leave the sprite's color unchanged.
		if (number > 20 && number <= 50)
		{
			sprite.color = color3;
		}
		else if (number > 50 && number <= 100)
		{
			sprite.color = color2;
		}
		else if (number > 100)
		{
			sprite.color = color1;
		}
	}
}
