/*
 * Shows the claim indicator's parent object while the tournament manager reports any finished
 * tournaments, and can also write their count into the label, each time the FrameSkipper base
 * calls UpdateLogic.
 */
using UnityEngine;
using ProgressiveCore;

public class TournamentCollectSignal : FrameSkipper
{

	[SerializeField] GameObject SignalObject;
	[SerializeField] UILabel claimAmount;
	[SerializeField] bool showFinishedTourneyCount = false;

	protected override void UpdateLogic()
	{
		SetClaimLabel();
	}

	void SetClaimLabel()
	{

		if (null == BYOCTournamentManager.Instance)
			return;

		NGUITools.SetActive(claimAmount.transform.parent.gameObject, (BYOCTournamentManager.Instance.getFinishedTourneys().Count > 0));

		if (claimAmount != null && showFinishedTourneyCount)
			claimAmount.text = BYOCTournamentManager.Instance.getFinishedTourneys().Count.ToString();
	}

}
