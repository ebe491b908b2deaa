// Swaps the sprite of its UISprite by name; subclasses pick the name.
using UnityEngine;

public class SpriteChange : MonoBehaviour
{
	public UISprite target;

	protected void SetSprite(string spriteName)
	{
		if (target == null)
		{
			target = GetComponent<UISprite>();
		}
		if (target != null && !string.IsNullOrEmpty(spriteName))
		{
			target.spriteName = spriteName;
		}
	}
}
