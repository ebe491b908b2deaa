using UnityEngine;

/// <summary>
/// Shows the installed-games counter only when the bonus feature can be shown, otherwise the
/// version without a counter.
/// </summary>
public class MoreGamesDisplay : MonoBehaviour
{
	[SerializeField] private GameObject withCounter;
	[SerializeField] private GameObject noCounter;
	public UILabel gameCount;

	void Awake(){
		if (!MoreGamesBonusManager.CanShowMoreGames)
		{
			if (noCounter != null)
			{
				NGUITools.SetActive(noCounter, true);
			}
			if (withCounter != null)
			{
				NGUITools.SetActive(withCounter, false);
			}
		}
		else 
		{
			if (noCounter != null)
			{
				NGUITools.SetActive(noCounter, false);
			}
			if (withCounter != null)
			{
				NGUITools.SetActive(withCounter, true);
			}
			OnInstalledAppsResponded();
			
			// Subscribed only in the shown branch, and removed in OnDestroy so the static event does
			// not keep this display referenced after it is destroyed.
			MoreGamesBonusManager.refreshRatio += this.OnInstalledAppsResponded;
		}
	}

	void OnEnable()
	{
		// Redrawn on every enable because refreshes fire while the display may be inactive.
		OnInstalledAppsResponded();
	}

	void OnDestroy()
	{
		MoreGamesBonusManager.refreshRatio -= this.OnInstalledAppsResponded;
	}

	public void OnInstalledAppsResponded()
	{
		gameCount.text = MoreGamesBonusManager.GamesInstalledRatio;
	}
}
