/*
 * Fills a coming-soon machine's release label on both full and soft updates. It shows either the
 * level's release date text or a countdown computed from the simulated UTC date: within a week it
 * shows the weekday, otherwise the number of days.
 */
using System;
using UnityEngine;

public class MachineComingSoon : MachineDisplay
{
	public UILabel releaseDateLabel;
	public UILabel availableLabel;

	public bool showActualDate = true;

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		UpdateReleaseDateLabel();

	}

	public override void softUpdate(MachineStateManager_03.MachineButtonState state)
	{
		UpdateReleaseDateLabel();
	}

	private void UpdateReleaseDateLabel(MachineLockedInfo lockedState = null)
	{
		if (showActualDate)
		{
			if (lockedState != null)
			{
				releaseDateLabel.text = lockedState.ReleaseDate;
			}
			else
			{
				LevelDefinition lDef = LevelManager.getLevelDefinition(machineName);
				if (lDef)
				{
					releaseDateLabel.text = lDef.releaseDate;
				}
			}
		}
		else
		{
			LevelDefinition lDef = LevelManager.getLevelDefinition(machineName);
			// With no level definition the date stays at DateTime.MinValue, so the difference is
			// negative and the weekday branch is taken.
			DateTime releaseDate = DateTime.MinValue;
			if (lDef)
			{
				releaseDate = lDef.releaseDateTime;
			}

			// Only calendar dates are compared, so time of day does not change the count.
			TimeSpan releaseTimeSpan = releaseDate.Date.Subtract(DateTimeCheat.GetSimulatedUTCDateTime().Date);

			int daysToRelease = releaseTimeSpan.Days;

			// A release 3 days away shows the localized weekday; 10 days away shows "AVAILABLE IN"
			// and "10 DAYS".
			if (daysToRelease <= 7)
			{
				if (availableLabel)
				{
					availableLabel.text = Localization.Localize("available_upper", "AVAILABLE", false);
				}

				// The localization key is built from the weekday in lower case, and the upper-case
				// name is the fallback text.
				releaseDateLabel.text = Localization.Localize(releaseDate.DayOfWeek.ToString().ToLower() + "_upper", releaseDate.DayOfWeek.ToString().ToUpper(), false);
			}
			else
			{
				if (availableLabel)
				{
					availableLabel.text = Localization.Localize("available_in_upper", "AVAILABLE IN", false);
				}

				if (daysToRelease > 1)
				{
					releaseDateLabel.text = string.Format(Localization.Localize("num_days_upper", "{0} DAYS", false), daysToRelease.ToString());
				}
				else
				{
					releaseDateLabel.text = string.Format(Localization.Localize("num_day_upper", "{0} DAY", false), "1");
				}
			}
		}
	}
}
