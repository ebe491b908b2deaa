/*
 * Shows a club points receipt. ShowPointsGained ticks the label up to the amount using
 * countUpDelay and, unless the display sits inside a larger window, registers the object with the
 * store window manager; the collect button deactivates it.
 */
using UnityEngine;
/// <summary>
/// Attach to game objects to display a club points receipt for particular purchases.
/// </summary>
public class StoreClubReceiptDisplay : MonoBehaviour {
	[SerializeField] private TickUpLabel clubPointsAmount;
	[SerializeField] private UIButton collectButton;
	[SerializeField] private bool isComponentOfGreaterWindow = false;
	[SerializeField] private float countUpDelay = 1f;

	void Awake() {
		UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
	}

	void onCollectButtonClicked(GameObject sender) {
		NGUITools.SetActive(this.gameObject, false);
	}

	public void ShowPointsGained(int clubPoints) {
		clubPointsAmount.TickTo((decimal)clubPoints,0,"#,##0",countUpDelay, TickUpLabel.TickOptions.TickUpOnly);
		if (!isComponentOfGreaterWindow) {
			StoreWindowManager.Instance.Add(this.gameObject);
		}
	}
}
