// Scrolls its renderer's texture at a steady speed. Every scroller's offset follows the same clock,
// so SynchronizeUVs lines up ones that started at different times.
using UnityEngine;

public class TextureScrollUV : MonoBehaviour
{
	public Vector2 scrollSpeed = new Vector2(0f, 0.5f);

	private Renderer target;

	void Awake()
	{
		target = GetComponent<Renderer>();
	}

	void Update()
	{
		SynchronizeUVs();
	}

	// Sets the offset the shared clock gives, whatever this scroller did before.
	public void SynchronizeUVs()
	{
		if (target == null)
		{
			target = GetComponent<Renderer>();
		}
		if (target == null || target.sharedMaterial == null)
		{
			return;
		}
		float t = Time.time;
		target.sharedMaterial.mainTextureOffset = new Vector2(Mathf.Repeat(scrollSpeed.x * t, 1f), Mathf.Repeat(scrollSpeed.y * t, 1f));
	}
}
