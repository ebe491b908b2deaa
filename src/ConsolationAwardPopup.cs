/*
 * Displays a given credit amount. When its collect handler runs, it adds those credits to the
 * player, posts UpdatePlayerStats, clears the amount and hides itself.
 */
using UnityEngine;

public class ConsolationAwardPopup : MonoBehaviour 
{
	private decimal creditsToGive;
	[SerializeField] private UILabel creditsGrantedLabel;

	public void Show(decimal creditsAmount)
	{
		creditsToGive = creditsAmount;
		creditsGrantedLabel.text = creditsToGive.ToString(Game.numberFormatInt);
		OtherWindowsManager.Instance.ShowWindow(gameObject, 150);
	}
	
	private void collectButtonPressed()
	{
		App.Player.AddCredits(creditsToGive);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		creditsToGive = 0;
		DisableSelf();
	}
	
	private void DisableSelf()
	{
		if (null != OOCFlow.Instance)
		{
		}
		NGUITools.SetActive (gameObject, false);
	}
}
