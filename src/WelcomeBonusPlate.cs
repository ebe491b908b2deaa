/*
 * Shows the club welcome bonus and, on the first click of the collect button, asks UIClub to
 * collect it after a short delay.
 */
using UnityEngine;

public class WelcomeBonusPlate : MonoBehaviour {

    public UILabel amountLabel;
    public GameObject collectButton;

    private bool isClicked;

    private void Awake()
    {
        UIEventListener.Get(collectButton).onClick += CollectBonus;
    }

    private void OnEnable()
    {
        // Uses ClubManager's economy-based amount when no ClubManager instance exists.
        init(MonoSingletonSelfGenerating<ClubManager>.Instance != null
            ? MonoSingletonSelfGenerating<ClubManager>.Instance.WelcomeBonusAmount
            : ClubManager.EconomyBasedWelcomeBonusAmount);
    }

    private void init(decimal reward)
    {
        // E.g. a reward of 2500 shows as "+2,500".
        amountLabel.text = string.Format("+{0}", reward.ToString("#,##0"));
        isClicked = false;
    }

    public void CollectBonus(GameObject sender)
    {
        // Later clicks are ignored until OnEnable calls init and resets isClicked.
        if (isClicked)
		{
			return;		
		}
        
		isClicked = true;
		
		// Collection runs 0.8 seconds later, through the method's name.
		Invoke("DoClubBonusCollect", 0.8f);
    }
	
	private void DoClubBonusCollect()
	{
        if (MonoSingleton<UIClub>.Instance == null)
		{
			return;	
		}
    		
		MonoSingleton<UIClub>.Instance.HandleClubBonusCollect(ClubRewardType.WELCOME);
	}
}
