/*
 * Fills one perk card with its title labels and icon through LimitedTimePerksDisplay, and with a
 * duration label. It also shows whether the card is checked, playing an optional tween with the
 * checkbox.
 */
using System;

using UnityEngine;

public class BonusPerkDisplay : MonoBehaviour
{
	public UILabel titleSingleLabel;

	public UILabel titleTopSmallLabel;
	public UILabel titleBottomBigLabel;

	public UILabel titleTopBigLabel;
	public UILabel titleBottomSmallLabel;

	public UILabel timeLabel;

	public UISprite iconSprite;

	public UICheckbox checkBox;

	public UITweener additionalCheckTween;

	/// <summary>
	/// It returns itself, so callers can chain further calls on the same display.
	/// </summary>
	public BonusPerkDisplay Refresh(SaleType type)
	{
		// Update title and image
		LimitedTimePerksDisplay.UpdateTitleAndIcon(type, iconSprite, titleTopSmallLabel, titleBottomSmallLabel, titleTopBigLabel, titleBottomBigLabel, titleSingleLabel);

		// Update timer
		TimeSpan timespan = new TimeSpan(0, TimedSalesHandler.ChooseDurationForSaleType(type), 0);
		// The duration is taken as minutes; hours are not wrapped into days, so 1500 minutes shows
		// 25:00:00.
		timeLabel.text = ((int)timespan.TotalHours).ToString("00") + ":" + timespan.Minutes.ToString("00") + ":" + timespan.Seconds.ToString("00");

		return this;
	}

	public void SetCheckStatus(bool isChecked)
	{
		checkBox.isChecked = isChecked;

		// The tween is optional. Play(true) runs it forward when checked, and Play(false) runs it
		// in reverse when unchecked.
		if (null != additionalCheckTween)
		{
			additionalCheckTween.Play(isChecked);
		}
	}
}
