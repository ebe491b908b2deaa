/*
 * Shows the vault panel (prize, local price, reset countdown, days remaining, value badge and
 * maxed-out state), reading all of it from TheVaultController.Instance. OnEnable and the
 * "UpdateVaultWindow" notification redraw everything. UpdateLogic, driven by the FrameSkipper
 * base, refreshes only the countdown and days labels. The open button hands the purchase off to
 * TheVaultPurchaseHandler.
 */
using UnityEngine;
using MiniJSON;
using System;

public class TheVaultWindow : FrameSkipper
{
	[SerializeField] UILabel amountVaultLabel;	
	[SerializeField] GameObject openVaultButton;
	[SerializeField] UILabel openVaultPriceLabel;
	[SerializeField] GameObject maxedOutDisplay;
	
	[SerializeField] GameObject resetTimerGroup;
	[SerializeField] UILabel resetLabel;
	
	[SerializeField] GameObject daysRemainingGroup;
	[SerializeField] UILabel daysRemainingLabel;
	
	[SerializeField] GameObject valueBadgeGroup;
	[SerializeField] UILabel vaultBadgePriceLabel;
	
	int currentFrame;
	
	void Awake()
	{
		// This value is handed to the FrameSkipper base, which drives UpdateLogic below, where the
		// countdown is refreshed.
		framesToSkip = 30;
		UIEventListener.Get(openVaultButton).onClick += PurchaseVault;
		// Registers for the notification named after UpdateVaultWindow, so other code can trigger
		// a full redraw by posting it.
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateVaultWindow");
	}
	
	void OnEnable()
	{
		// Runs before UpdateVaultWindow so that any reset the controller performs is reflected in
		// the labels drawn next.
		TheVaultController.Instance.CheckVaultToBeReset();
		UpdateVaultWindow();
	}
 	
	void UpdateVaultWindow()
	{
		amountVaultLabel.text = TheVaultController.Instance.GetVaultPrize().ToString(Game.numberFormatInt);
		
		// opening the vault info
		string pricePoint = TheVaultController.Instance.GetLocalPricePoint();
		openVaultPriceLabel.text = pricePoint;
		
		
		// the timer to next reset
		SetupTimerLabel();
		
		if (TheVaultController.Instance.ShouldShowValueBadge())
		{
			NGUITools.SetActive(valueBadgeGroup, true);
			
			// setting up the value badge info
			vaultBadgePriceLabel.text = TheVaultController.Instance.GetValueBadgePrice();
		}
		else 
		{
			NGUITools.SetActive(valueBadgeGroup, false);
		}
		
		// the maxed out display
		NGUITools.SetActive(maxedOutDisplay, TheVaultController.Instance.PrizeMaxedOut());
	}
	
	protected override void UpdateLogic()
	{
		base.UpdateLogic();
		// Only the countdown and days labels are refreshed per tick. The prize, price and badge
		// wait for OnEnable or the notification.
		SetupTimerLabel();
	}
	
	void SetupTimerLabel()
	{
		TimeSpan remaining = TheVaultController.Instance.GetVaultResetTimer();
		if (TheVaultController.Instance.ShouldShowTimer())
		{
			NGUITools.SetActive(resetTimerGroup, true);
			// Uses the Hours component rather than TotalHours, with unpadded hours and two-digit
			// minutes and seconds: 5 h 3 min 9 s left prints "5:03:09".
			resetLabel.text = string.Format("{0}:{1}:{2}", remaining.Hours.ToString("0"), remaining.Minutes.ToString("00"), remaining.Seconds.ToString("00"));
		}
		else
		{
			NGUITools.SetActive(resetTimerGroup, false);
		}

		if (TheVaultController.Instance.ShouldShowDaysRemaining())
		{
			NGUITools.SetActive( daysRemainingGroup, true);
			daysRemainingLabel.text = TheVaultController.Instance.GetLocalizedDaysRemaining();
		}
		else
		{
			NGUITools.SetActive(daysRemainingGroup, false);
		}
	}
	
	void PurchaseVault(GameObject sender)
	{
		TheVaultPurchaseHandler.Purchase();
	}
	
}
