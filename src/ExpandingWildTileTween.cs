/*
 * Sets a tile's scale to the inner size of its symbol sprite and sets up the TweenScale to grow
 * the tile to three times that height; ExecuteInEditMode makes this run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TweenScale))]
public class ExpandingWildTileTween : MonoBehaviour
{

	public UISprite symbolSprite;

	// Use this for initialization
	void Start()
	{
		TweenScale upTween = GetComponent<TweenScale>();

		float from_x = transform.localScale.x;
		float from_y = transform.localScale.y;

		if (!symbolSprite)
		{
			// Without a sprite the method stops before the tween's from and to are set, so they
			// keep their existing values.
			return;
		}

		var atlasSprite = symbolSprite.GetAtlasSprite();
		if (atlasSprite != null)
		{
			from_x = atlasSprite.inner.width;
			from_y = atlasSprite.inner.height;
		}

		transform.localScale = new Vector3(from_x, from_y, transform.localScale.z);

		upTween.from = transform.localScale;
		upTween.to = new Vector3(from_x, from_y * 3, transform.localScale.z);
	}
}
