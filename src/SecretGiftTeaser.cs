/*
 * When enabled, fills a localized teaser sentence and a level label with the next secret gift
 * level. OnFinished hides the object.
 */
using UnityEngine;

public class SecretGiftTeaser : MonoBehaviour
{
	public UILabel textLabel;
	public UILabel lvlLabel;
	
	private void OnEnable()
	{
		// The localized text is used as a format string, with the level inserted in place of {0}.
		textLabel.text = string.Format(Localization.Localize("earn_gift_color", string.Empty, false), Economy.nextSecretCreditBonusLevel.ToString());
		lvlLabel.text = Economy.nextSecretCreditBonusLevel.ToString();
	}
	
	private void OnFinished()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
