/*
 * Displays the challenge reward; Collect credits that reward to the player and hides the popup.
 */
using UnityEngine;

public class FastFortuneSuccess : MonoBehaviour 
{
	[SerializeField]
	private UILabel amountLabel;
	[SerializeField]
	private GameObject collectButton;

	#region Unity Callbacks
	private void Awake()
	{
		UIEventListener.Get(collectButton).onClick	+= OnCollectButtonClicked;
	}

	private void OnEnable()
	{
		amountLabel.text = MonoSingleton<FastFortuneChallenge>.Instance.WinReward.ToString(Game.numberFormatInt);
	}
	#endregion

	private void OnCollectButtonClicked(GameObject sender)
	{
		PlayerScore.Instance.AddCredits(MonoSingleton<FastFortuneChallenge>.Instance.WinReward, 0, false, true);
		NGUITools.SetActive(this.gameObject, false);
	}
}
