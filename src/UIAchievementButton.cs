/*
 * Shows the button group only when the game config enables achievements, checked once at Start;
 * ButtonClicked opens the achievements display.
 */
using UnityEngine;
using DataExtensionMethods;
using Zynga.Zdk;
using Middleware;

public class UIAchievementButton : MonoBehaviour
{
	public GameObject buttonGroup;

	void Start () {
		CheckVisibility();
	}
	
	private void CheckVisibility()
	{
		NGUITools.SetActive(buttonGroup, SlotsApp.getConfig().achievementsConfig.enabledForGame);
	}
	
	public void ButtonClicked()
	{
		AchievementsManager.DisplayAchievements();
	}
}
