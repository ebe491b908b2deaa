/*
 * Drives a shared perks button and timer from the first active limited-time offer. Each logic
 * update asks HighRollerManager whether high-roller mode is on, then fetches the first active
 * offer for that mode. The button group is hidden when no offer is active, or when the offer is a
 * VIP perk and high-roller mode is off. The timer shows the remaining time with days folded into
 * hours.
 */
using UnityEngine;
using System;


public class LimitedTimePerksManager : FrameSkipper {

	#region const memebr
	private const string timeFormat = "{0:00}:{1:00}:{2:00}";
	#endregion

	/**
	 * \return TotalHours:INT
	 * \param Void
	 * \brief Returns the total amount of time in hours before the LTO will expire
	 **/
	public static int TotalHours
	{ 
		get { return 3; } 
	}

	public UILabel timerLabel;
	public GameObject buttonGroup;
	
	private TimedSale firstActiveLTO;
		
	private static LimitedTimePerksManager _instance;


	/**
	 * \return Instance:LimitedTimePerksManager
	 * \param Void
	 * \brief Returns an instance of LimitedTimePerksManager
	 **/
	public static LimitedTimePerksManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Found lazily in the loaded scene. When none is present, a warning is logged and
				// null is returned, and the next access searches again.
				_instance = UnityEngine.Object.FindObjectOfType<LimitedTimePerksManager>();

				if (_instance == null)
				{
					Debug.LogWarning("LimitedTimePerksManager is not present in " + Application.loadedLevelName);
				}
			}

			return _instance;
		}
	}

	protected override void UpdateLogic()
	{	
		bool isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");

		firstActiveLTO = TimedSalesHandler.Instance.GetFirstActiveLTO(isHighRoller);
		
		if(firstActiveLTO == null)
		{
			buttonGroup.SetActive(false);
			return;
		}

		if (firstActiveLTO.isVipPerk && isHighRoller == false)
		{
			buttonGroup.SetActive(false);
		} 
		else{
			buttonGroup.SetActive(true);
		}

		if(timerLabel)
		{
			var timeSpan  = firstActiveLTO.GetRemainingActiveTime();
			timerLabel.text = string.Format(timeFormat, timeSpan.Hours + (timeSpan.Days * 24), timeSpan.Minutes, timeSpan.Seconds);
		}
	}

	string FindPurchasePack(string substr)
	{
		// Returns the first store package id containing substr, or null if none matches.
		foreach (var p in App.Configuration.storeConfig.PurchasePackages)
			if (p.Contains(substr))
				return p;
		return null;
	}
}
