/*
 * Shows cash back on ThunderBuffalo machines only. Initialize subscribes to spin-end notifications
 * when the engine's machine is that type. After each spin, a positive minigame hit value is
 * written to the label and the flying UI is shown.
 */
using UnityEngine;

public class ThunderBuffaloCashBack : MonoBehaviour
{
	public EasyFontTextMesh textLabel;
	public GameObject flyingUI;

	// Use this for initialization
	void Start ()
	{
		Initialize();
	}

	private void Initialize()
	{
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinEnded");
		}
	}

	private void OnSlotsEngine_SpinEnded()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		decimal amount = machine.minigameHitCreditValue;

		// Zero leaves the UI as it is.
		if(amount > 0)
		{
			textLabel.Text = amount.ToString("#,##0");
			NGUITools.SetActive(flyingUI, true);
			Debug.LogWarning("[ThunderBuffalo] Cash Back - " + amount);
		} 
	}

	private void AnimationEnd()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
}
