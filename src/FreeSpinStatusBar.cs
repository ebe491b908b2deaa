/*
 * Holds the free-spin HUD labels and writes the same spin count or total win to the main label and
 * to every extra copy in its arrays.
 */
using UnityEngine;

using Core;
using Core.UI.NGUI.NumericLabeling;

public class FreeSpinStatusBar : MonoBehaviour
{
	public UILabel spinsRemainingLabel;
	public UILabel[] moreSpinsRemainingLabel;
	public CountUpLabel[] spinsTotalWonLabel;
	public TweenPosition spinHUDTween;
	public GameObject freeSpin2XLabel;
	public GameObject freeSpin3XLabel;
	public UILabel oddsLabel;

	public GameObject freeSpinCoinDestination; 

	void OnEnable()
	{
	}

	public void SetTotalWinLabel(decimal totalWin)
	{
		// Each CountUpLabel gets the same decimal total; an empty array updates nothing.
		for(int i = 0; i<spinsTotalWonLabel.Length; i++)
		{
			this.spinsTotalWonLabel[i].SetText( totalWin );
		}
	}

	public void SetSpinsRemainingLabel(int spins)
	{
		this.spinsRemainingLabel.text = spins.ToString();
		for(int i = 0; i<moreSpinsRemainingLabel.Length; i++)
		{
			this.moreSpinsRemainingLabel[i].text = spins.ToString();
		}
	}
}
