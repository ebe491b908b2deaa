// The player's credit display: ticks to the current balance whenever the player's stats change, unless it is told to hold its shown value for a while.
using UnityEngine;

public class CurrencyStatView : MonoBehaviour
{
	public TickUpLabel creditsLabel;
	/// <summary>Where flying coins head to land on this display.</summary>
	public Transform coinsFlyPos;

	private bool holdDisplayValue;

	void OnEnable()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		RefreshLabel(TickUpLabel.TickOptions.Instant);
	}

	void OnDisable()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
	}

	private void UpdatePlayerStats(Notification notification)
	{
		if (!holdDisplayValue)
		{
			RefreshLabel(TickUpLabel.TickOptions.TickTo);
		}
	}

	/// <summary>While held, the shown value stays; releasing it ticks to the balance.</summary>
	public void SetHoldDisplayValue(bool hold)
	{
		holdDisplayValue = hold;
		if (!hold)
		{
			RefreshLabel(TickUpLabel.TickOptions.TickUpOnly);
		}
	}

	public void HoldDisplayValue(bool hold)
	{
		SetHoldDisplayValue(hold);
	}

	public void RefreshLabel(TickUpLabel.TickOptions options)
	{
		if (creditsLabel != null && App.Player != null)
		{
			creditsLabel.TickTo(App.Player.credits, Game.numberFormatInt, options);
		}
	}

	/// <summary>Shows the balance at once, even while held.</summary>
	public void ForceUpdate()
	{
		RefreshLabel(TickUpLabel.TickOptions.Instant);
	}

	/// <summary>Seconds the tick still runs; 0 when it has arrived.</summary>
	public float GetTickTimeLeft()
	{
		return creditsLabel != null ? creditsLabel.GetCountUpTimeLeft() : 0f;
	}
}
