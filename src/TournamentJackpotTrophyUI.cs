/*
 * Draws one trophy slot: a position with its ordinal, a tick or cross, and a trophy tint. Each
 * part is skipped when its reference is unset.
 */
using UnityEngine;

public class TournamentJackpotTrophyUI : MonoBehaviour
{
	[SerializeField] UILabel positionLabel;
	[SerializeField] Ordinal ordinal;
	[SerializeField] UISprite trophySprite;
	[SerializeField] GameObject tickGroup;
	[SerializeField] GameObject crossGroup;

	public void SetAchievedUI(int position, bool achieved)
	{
		if (positionLabel && ordinal)
		{
			positionLabel.text = position.ToString();
			ordinal.SetOrdinalString(position);
			NGUITools.SetActive(positionLabel.gameObject, true);
			NGUITools.SetActive(ordinal.gameObject, true);
		}

		if (tickGroup)
		{
			NGUITools.SetActive(tickGroup, achieved);
		}

		if (crossGroup)
		{
			NGUITools.SetActive(crossGroup, !achieved);
		}

		if (trophySprite)
		{
			// Missed slots are tinted half grey, and achieved ones use full white.
			trophySprite.color = achieved ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);
		}
	}

	// it may be a blank slate, but we do want to show positionOrdinal if stated
	public void SetBlankUI(bool withPos = false, int maxRange = 0)
	{
		if (positionLabel && ordinal)
		{
			if (withPos)
				positionLabel.text = string.Format("1 - {0}", maxRange);
			// The ordinal takes maxRange even when withPos is false, but both labels are then
			// hidden. With withPos true and maxRange 10, the label shows "1 - 10".
			ordinal.SetOrdinalString(maxRange);
			NGUITools.SetActive(positionLabel.gameObject, withPos);
			NGUITools.SetActive(ordinal.gameObject, withPos);
		}

		if (tickGroup)
		{
			NGUITools.SetActive(tickGroup, false);
		}

		if (crossGroup)
		{
			NGUITools.SetActive(crossGroup, false);
		}

		if (trophySprite)
		{
			trophySprite.color = new Color(1f, 1f, 1f);
		}
	}
}
