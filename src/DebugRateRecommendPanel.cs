/*
 * Mirrors the rating and recommend prompt debug strings from the ratings flow into two rows that
 * are rewritten every frame.
 */
using UnityEngine;

public class DebugRateRecommendPanel : DebugInfoPanel
{
	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		AddInfo("rate", RatingsFlow.RatingPromptDebug,false);
		AddInfo("recommend", RatingsFlow.RecommendPromptDebug,false);
	}
	
	private void Update ()
	{
		UpdateInfo("rate", RatingsFlow.RatingPromptDebug,false);
		UpdateInfo("recommend", RatingsFlow.RecommendPromptDebug,false);
	}
}
