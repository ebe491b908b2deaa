/*
 * Drives the sales button. Two seconds after enabling, it starts a refresh every second, with a
 * random first delay of 0.1 to 0.3 seconds, and shows the button only while SalesHandler has a
 * current sale. When the sale type changes it restyles the button, switching between the seasonal
 * and regular label groups in the main menu, and chooses which countdown label to fill. The
 * countdown is written only in the main menu, in a format chosen by seasonal sale and game.
 */
using System;
using UnityEngine;

public class SalesButton : MonoBehaviour {
	private const string daysformat = "{0:00}:{1:00}:{2:00}:{3:00}";
	/// <summary>
	/// Hours are printed as a literal 00 and only diff.Minutes is shown, so 1h05m30s reads
	/// 00:05:30.
	/// </summary>
	private const string format = "00:{0:00}:{1:00}";
	/// <summary>
	/// Likewise ignores hours, so 1h05m30s reads 05:30.
	/// </summary>
	private const string classicformat = "{0:00}:{1:00}";

	[SerializeField] private GameObject otherSalesLabelGroup;
	[SerializeField] private UILabel countdownLabel;
	[SerializeField] private UILabel saleLabel;
	[SerializeField] private UISprite background;
	[SerializeField] private GameObject seasonalSalesLabelGroup;
	[SerializeField] private UISprite seasonalSaleIcon;
	[SerializeField] private UILabel seasonalCountdownLabel;
	[SerializeField] private UILabel seasonalSaleLabel;
	[SerializeField] private Color labelOutLineDefault;
	[SerializeField] private Color labelOutLineBlackFriday;

	private bool isLobbyButton;
	/// <summary>
	/// Last sale type the button was styled for; UpdateButtonStyle returns early while the current
	/// sale still has this type.
	/// </summary>
	private SaleType saleType;
	private UILabel currentCountdownLabel;
	private TimeSpan diff;

	private void OnDisable () {
		CancelInvoke("SlowRefresh");
	}

	private void OnEnable () {
		// Children stay hidden until a refresh finds a sale.
		NGUITools.SetActiveChildren(gameObject, false);
		isLobbyButton = Game.currentScene == Game.GameScenes.mainMenu;
		MonoSingletonSelfGenerating<AsyncExecution>.Instance.Async(StartUpdate, 2f);
	}

	private void StartUpdate(){
		InvokeRepeating("SlowRefresh", UnityEngine.Random.Range(0.1f, 0.3f), 1f);
	}

	private void SlowRefresh(){
		if(DefaultHandler<SalesHandler>.Instance == null)
			return;

		var currentSale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		if(currentSale != null) {
			// Read again on every tick, so a scene change is picked up without re-enabling the
			// button.
			isLobbyButton = Game.currentScene == Game.GameScenes.mainMenu;
			UpdateButtonStyle(currentSale);
			if (isLobbyButton && currentCountdownLabel != null) {
				diff = currentSale.RemainingTime;
				if (currentSale.IsSeasonalSale) {
					currentCountdownLabel.text = string.Format(daysformat, diff.Days, diff.Hours, diff.Minutes, diff.Seconds);
				} else if(SlotsApp.game == GlobalGameNames.GameNames.Classic) {
					currentCountdownLabel.text = string.Format(classicformat, diff.Minutes, diff.Seconds);
				} else {
					currentCountdownLabel.text = string.Format(format, diff.Minutes, diff.Seconds);
				}
			}

			NGUITools.SetActiveChildren(gameObject, true);
		} else {
			NGUITools.SetActiveChildren(gameObject, false);
		}
	}
	private void UpdateButtonStyle(Sale currentSale) {
		// The seasonal branch returns without recording saleType when the seasonal handler or
		// label is missing, so styling is retried on the next tick.
		if(currentSale.saleType == saleType) return;
		if(isLobbyButton) CheckAndActivateSeasonalSaleLabel(currentSale);
		if (isLobbyButton && currentSale.IsSeasonalSale) {
			var seasonalHandler = DefaultHandler<SalesHandler>.Instance.seasonalHandler;
			if(seasonalHandler == null || seasonalSaleLabel == null) return;
			
			if(seasonalSaleLabel != null) {
				seasonalSaleLabel.text = Localization.Localize("sale_upper", "SALE", false);
				seasonalSaleLabel.effectColor = labelOutLineDefault;
				seasonalCountdownLabel.effectColor = labelOutLineDefault;
			}

			if(background != null) {
				// A custom colour sets the background directly; otherwise the game's colour theme
				// is applied.
				if(seasonalHandler.saleDefinition.saleButtonCustomColor) {
					background.color = seasonalHandler.saleDefinition.saleButtonColor;
				} else {
					background.GetComponent<ApplyGameColorTheme>().ApplyColorTheme();

				}
			}
			
			if(seasonalSaleIcon) {
				seasonalSaleIcon.spriteName = seasonalHandler.saleDefinition.saleButtonSpriteName;
				seasonalSaleIcon.MakePixelPerfect();
			}
			currentCountdownLabel = seasonalCountdownLabel;
		}

		if(!currentSale.IsSeasonalSale) {
			currentCountdownLabel = countdownLabel;
			if(background) {
				background.GetComponent<ApplyGameColorTheme>().ApplyColorTheme();
			}

			switch(currentSale.saleType) {
			case SaleType.subscription:
				saleLabel.text = Localization.Localize("deal_upper", "DEAL", false);
				break;
			case SaleType.game_of_the_week:
				saleLabel.text = Localization.Localize("NEW!", string.Empty, false);
				break;
			default:
				saleLabel.text = Localization.Localize("sale_upper", string.Empty, false);
				break;
			}
		}
		
		saleType = currentSale.saleType;
	}

	private void CheckAndActivateSeasonalSaleLabel(Sale currentSale) {
		// Needs both groups assigned; otherwise both are left as they are.
		if(otherSalesLabelGroup == null || seasonalSalesLabelGroup == null) return;

		if (currentSale.IsSeasonalSale){
			otherSalesLabelGroup.SetActive(false);
			seasonalSalesLabelGroup.SetActive(true);
		}
		else{
			otherSalesLabelGroup.SetActive(true);
			seasonalSalesLabelGroup.SetActive(false);
		}

	}
}
