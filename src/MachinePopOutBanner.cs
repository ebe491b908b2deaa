/*
 * Shows the pop-out banner's labels for locked machine states. When a locked machine is clicked,
 * it scales the banner in and hides it again after a delay.
 */
using UnityEngine;

public class MachinePopOutBanner : MachineDisplay
{
	public GameObject requiresLabel;
	public GameObject levelLabel;
	public GameObject availableLabel;
	public GameObject vipRequiresLabel;
	public GameObject unlockLevelLabel;
	public GameObject releaseDateLabel;
	public TweenScale tween;
	private float timeToHideBanner = 3.5f;

	/// <summary>
	/// Also rewinds the tween and cancels a pending hide, so a state change leaves the banner
	/// collapsed.
	/// </summary>
	void hideAll()
	{
		requiresLabel.SetActive(false);
		levelLabel.SetActive(false);
		availableLabel.SetActive(false);
		vipRequiresLabel.SetActive(false);
		unlockLevelLabel.SetActive(false);
		releaseDateLabel.SetActive(false);
		tween.Reset();
		CancelInvoke("hideBanner");
	}

	public override void softUpdate(MachineStateManager_03.MachineButtonState state)
	{
		onUpdate(state);
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		hideAll();
		// States without a case leave every label hidden.
		switch (state)
		{
			case MachineStateManager_03.MachineButtonState.lockedCommingSoon:
			availableLabel.SetActive(true);
			releaseDateLabel.SetActive(true);
			break;
			case MachineStateManager_03.MachineButtonState.lockedLevel:
			requiresLabel.SetActive(true);
			levelLabel.SetActive(true);
			unlockLevelLabel.SetActive(true);
			break;
			case MachineStateManager_03.MachineButtonState.vipLocked:
			requiresLabel.SetActive(true);
			vipRequiresLabel.SetActive(true);
			unlockLevelLabel.SetActive(true);
			break;
			case MachineStateManager_03.MachineButtonState.vipEarlyAccessLocked:
			availableLabel.SetActive(true);
			releaseDateLabel.SetActive(true);
			break;

		}
	}

	/// <summary>
	/// Cancelling first restarts the 3.5 second timer on repeated clicks. Invoke finds hideBanner
	/// by name, so renaming that method stops the hide.
	/// </summary>
	public void OnLockedClicked()
	{
		CancelInvoke("hideBanner");
		tween.Play(true);
		Invoke("hideBanner", timeToHideBanner);
	}

	/// <summary>
	/// Plays the scale tween in reverse.
	/// </summary>
	public void hideBanner()
	{
		tween.Play(false);
	}
}
