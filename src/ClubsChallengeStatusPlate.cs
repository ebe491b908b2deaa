/*
 * Shows the result of the latest club challenge when the plate is enabled, and reports the
 * player's choice back to UIClub. OnEnable fetches the result from ChallengeManager and caches it,
 * so both button handlers depend on it having run first. With no result, the plate hides itself at
 * once.
 */
using UnityEngine;

public class ClubsChallengeStatusPlate : MonoBehaviour {
	[SerializeField] private GameObject winGroup;
	[SerializeField] private GameObject lossGroup;
	
	[SerializeField] private GameObject collectButton;
	[SerializeField] private GameObject closeButton;
	
	[SerializeField] private UILabel oppoClubLabel;
	[SerializeField] private UILabel amountLabel;
	
	ChallengerResult challengerResult;
		
	void Awake()
	{
		UIEventListener.Get (collectButton).onClick += CollectWin;
		UIEventListener.Get (closeButton).onClick += ClosePlate;
	}
	
	void OnEnable()
	{	
		challengerResult = MonoSingletonSelfGenerating <ChallengeManager>.Instance.getChallengeResult ();
		
		if(challengerResult == null)
		{
			NGUITools.SetActive(gameObject, false); return;
		}
		
		//hide win/loss plate
		NGUITools.SetActive (winGroup, false);
		NGUITools.SetActive (lossGroup, false);
		
		//show based on win/lose and set rewards amt		
		oppoClubLabel.text = challengerResult.oppoClubName;
		
		// Only a win fills in the reward amount. Collecting later reports that cached reward,
		// while closing reports false with zero; both then hide the plate.
		if(challengerResult.win)
		{
			amountLabel.text = challengerResult.reward.ToString(Game.numberFormatInt);
			
			NGUITools.SetActive (winGroup, true);
		}
		else
		{
			NGUITools.SetActive (lossGroup, true);
		}
	}
	
	void CollectWin(GameObject sender)
	{
		MonoSingleton<UIClub>.Instance.HandleChallengerResultDone(true, challengerResult.reward);
			
		NGUITools.SetActive (gameObject, false);
	}
	
	void ClosePlate(GameObject sender)
	{
		MonoSingleton<UIClub>.Instance.HandleChallengerResultDone(false, 0);
			
		NGUITools.SetActive (gameObject, false);
	}
}
