/*
 * Scrolls the UITexture's UV rectangle each frame by scrollSpeed per second, keeping both offsets
 * inside (-1, 1).
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UITextureScrollUV : MonoBehaviour
{
	public Vector2 scrollSpeed;
	private UITexture texture;
	
	// Use this for initialization
	void Start ()
	{
		texture = gameObject.GetComponent(typeof (UITexture)) as UITexture;
	}

	// Update is called once per frame
	public void Update() 
	{
		Rect r = texture.uvRect;
		
		r.x += Time.deltaTime * scrollSpeed.x;
		r.y += Time.deltaTime * scrollSpeed.y;
		
		// An offset that reaches ±1 wraps to 0. For example, x at 0.98 plus 0.05 gives 1.03, which
		// resets to 0.
		if(r.x <= -1f || r.x >= 1f) {
			r.x = 0f;
		}
		if(r.y <= -1f || r.y >= 1f) {
			r.y = 0f;
		}
		
		texture.uvRect = r;		
	}
}
