/*
 * Each time the object is enabled, spaces the grid by the level's symbol spacing. At the end of
 * the frame, it points each dropdown tween at its grid child's height, scales the matching
 * transform by the symbol scale and plays the tweens.
 */
using UnityEngine;
using System.Collections;

public class ScrollingRainbowHandler : MonoBehaviour {

	public UIGrid grid;
	public GameObject wildOut;
	public TweenPosition[] dropdowns = new TweenPosition[3];
	public Transform[] scales = new Transform[3];


	void OnEnable () 
	{
		SetUp();
		StartCoroutine(PlayEffect());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void SetUp()
	{
		wildOut.transform.localPosition = new Vector3(0, LevelManager.CurrentLevel.symbolSpacing, 0);
		grid.cellHeight = LevelManager.CurrentLevel.symbolSpacing;
		grid.Reposition();
	}

	IEnumerator PlayEffect()
	{
		yield return new WaitForEndOfFrame();
		for(int i = 0; i < dropdowns.Length; i++)
		{
			// Assumes the grid has at least as many children as there are dropdowns and that
			// scales is as long as dropdowns; child i sets the target of tween i.
			dropdowns[i].to = new Vector3(0,grid.transform.GetChild(i).transform.localPosition.y,0);
			scales[i].localScale = new Vector3(LevelManager.CurrentLevel.symbolScale, 
			                                   LevelManager.CurrentLevel.symbolScale, 
			                                   1f);
		}
		for(int i = 0; i < dropdowns.Length; i++)
		{
			dropdowns[i].Play(true);
		}
	}
}
