/*
 * Keeps three small labels current: the total bonus, the installed-games ratio and the amount per
 * install. It refreshes on enable and on MoreGamesBonusManager's refreshRatio event. It subscribes
 * in Awake and unsubscribes in OnDestroy, so it stays subscribed while inactive. Once all games
 * are installed it hides the info label, the hideOnCompleted object and the plus label, and
 * nothing here shows them again.
 */
using UnityEngine;

public class UIMoreGamesBonusMiniLabel : MonoBehaviour
{
	public UILabel bonusLabel;
	public UILabel installedLabel;
	public UILabel infoLabel;

	[SerializeField] private GameObject hideOnCompleted;
	[SerializeField] private UILabel plusLabel;

	void Awake()
	{
		MoreGamesBonusManager.refreshRatio += Refresh;
	}

	void OnEnable()
	{
		Refresh();
	}

	void OnDestroy()
	{
		MoreGamesBonusManager.refreshRatio -= Refresh;
	}
	
	void Refresh()
	{
		// Each label reference is optional and is skipped when not assigned.
		if(bonusLabel)
		{
			// The "#,##0" format groups thousands, for example 12500 becomes "12,500".
			bonusLabel.text = MoreGamesBonusManager.GetTotalBonus().ToString("#,##0");
		}
		
		if(installedLabel)
		{
			installedLabel.text = Localization.Localize("for_upper", defaultValue:"FOR") + " " + MoreGamesBonusManager.GamesInstalledRatio + " " + Localization.Localize("games_upper", defaultValue:"GAMES");
		}
		
		if(infoLabel)
		{
			infoLabel.text = MoreGamesBonusManager.amountPerInstall.ToString("#,##0") + " " + Localization.Localize("each_game_installed_upper", defaultValue:"EACH GAME INSTALLED");
		}

		if(MoreGamesBonusManager.AllInstalled)
		{
			NGUITools.SetActive(infoLabel.gameObject,false);
			NGUITools.SetActive(hideOnCompleted,false);
			NGUITools.SetActive(plusLabel.gameObject,false);
		}

	}
}
