// The score side of play: adds and removes credits and experience on App.Player, checks for level-ups
// and refreshes the credit and experience displays.
using System;
using System.Collections;
using UnityEngine;

public class PlayerScore : MonoSingleton<PlayerScore>
{
	// Debug switch: experience counts ten times over.
	public bool forceFastExp = false;

	// The experience the bar shows; it catches up with App.Player.experience in UpdateExperienceUI.
	private decimal displayedExp;

	public void AddCredits(decimal amount, float delay = 0f, bool isZoomIn = false, bool updateDisplays = true)
	{
		App.Player.AddCredits(amount);
		App.Player.SoftSave();
		if (updateDisplays)
		{
			UpdateCreditsDisplays(false, delay);
		}
	}

	public void RemoveCredits(decimal amount)
	{
		App.Player.AddCredits(-amount);
		App.Player.SoftSave();
		UpdateCreditsDisplays(true, 0f);
	}

	// The displays listen for "UpdatePlayerStats"; a delay lets a coin effect land first.
	public void UpdateCreditsDisplays(bool immediate, float delay)
	{
		if (immediate || delay <= 0f || !gameObject.activeInHierarchy)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
			return;
		}
		StartCoroutine(PostStatsAfter(delay));
	}

	private IEnumerator PostStatsAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	public void AddExp(decimal amount)
	{
		if (amount <= 0)
		{
			return;
		}
		if (forceFastExp)
		{
			amount *= 10;
		}
		// The 2x XP perk doubles what is earned while it runs.
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale8_2xXP))
		{
			amount *= 2;
		}
		App.Player.experience += amount;
		displayedExp = App.Player.experience;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdateExperienceUI(0f));
		}
	}

	public void SetExp(decimal exp)
	{
		displayedExp = exp;
	}

	// Raises the level while the experience reaches the next threshold, then tells the game once.
	public void CheckForLevelUp()
	{
		if (App.Player == null)
		{
			return;
		}
		Economy.setLevel(App.Player.level);
		bool leveledUp = false;
		while (Economy.xpNeeded > 0 && App.Player.experience >= Economy.xpNeeded)
		{
			App.Player.level++;
			Economy.setLevel(App.Player.level);
			leveledUp = true;
		}
		if (!leveledUp)
		{
			return;
		}
		App.Player.SoftSave();
		ChallengeTracker.Instance.LeveledUp(App.Player.level);
		// A level that earns the secret gift shows it with what Economy computed; it pays when it closes.
		SecretGiftAnimation secretGift = GetComponentInChildren<SecretGiftAnimation>(true);
		if (Economy.awardSecretCreditBonus && secretGift != null)
		{
			secretGift.UpdateSecretGift(Economy.secretCreditBonus);
			NGUITools.SetActive(secretGift.gameObject, true);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelUp");
		if (MonoSingleton<GameControlUI>.Instance != null)
		{
			MonoSingleton<GameControlUI>.Instance.ShowLevelUpWindow();
		}
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdateExperienceUI(0f));
		}
	}

	// The balance share that makes a bet, kept between the bounds and rounded down to a whole credit.
	public decimal GetBetFromPercentage(decimal percentage, decimal minBet, decimal maxBet)
	{
		decimal bet = Math.Floor(App.Player.credits * percentage);
		return Math.Min(Math.Max(bet, minBet), maxBet);
	}

	// Waits at least a frame, as Unity's WaitForSeconds(0) does, so it writes after its caller: GameControlUI.OnDataReady sets
	// nextLevelLabel to the level's whole need after starting it.
	public IEnumerator UpdateExperienceUI(float delay)
	{
		yield return new WaitForSeconds(delay);
		GameControlUI ui = MonoSingleton<GameControlUI>.Instance;
		if (ui == null || App.Player == null)
		{
			yield break;
		}
		int level = App.Player.level;
		// The threshold that CheckForLevelUp reads; the bar fills from 0 to it, as the profile header's does.
		Economy.setLevel(level);
		decimal ceiling = Economy.xpNeeded;
		decimal progress = ceiling > 0m ? displayedExp / ceiling : 0m;
		progress = Math.Min(Math.Max(progress, 0m), 1m);
		if (ui.levelLabel != null)
		{
			ui.levelLabel.text = level.ToString();
		}
		if (ui.expLabel != null)
		{
			ui.expLabel.text = Math.Floor(progress * 100m).ToString() + "%";
		}
		if (ui.expSlider != null)
		{
			ui.expSlider.sliderValue = (float)progress;
		}
		if (ui.nextLevelLabel != null)
		{
			ui.nextLevelLabel.text = Math.Max(ceiling - displayedExp, 0m).ToString("n0");
		}
	}
}
