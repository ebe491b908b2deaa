/*
 * On Start, resets the parent's scale to one and sizes each reel background sprite to the current
 * level's column width and height.
 */
using UnityEngine;

public class ReelColumCrispEdge : MonoBehaviour
{
	public Transform parent;
	public UISprite[] reelBG = new UISprite[2];

	void Start ()
	{
		SetDimensions();
	}

	void SetDimensions()
	{
		parent.transform.localScale = new Vector3(1f,1f,1f);
		for (int i = 0; i < reelBG.Length; i++)
		{
			reelBG[i].transform.localScale = new Vector3(LevelManager.CurrentLevel.reelColumnBGWidth, LevelManager.CurrentLevel.reelColumnBGHeight, 1f);
		}
	}
}
