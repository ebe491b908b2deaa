/*
 * Shows a machine's progressive jackpot. It loads the jackpot for the machine's level on each
 * update and again whenever high-roller mode is turned off. The listener added in Awake is removed
 * in OnDestroy.
 */
using UnityEngine;

public class MachineJackpot : MachineDisplay
{
	[SerializeField]
	private UIJackpot uiJackPot;

	public JackPotLevelsUIController potLevelUI;
	// Use this for initialization
	void Awake()
	{
		FD.AddListener<HighRollerManager, bool>("toggleHighRollerMode", new System.Action<bool>(onHighRollerToggle));
	}

	void OnDestroy()
	{
		FD.RemoveListener<HighRollerManager, bool>("toggleHighRollerMode", new System.Action<bool>(onHighRollerToggle));
	}

	void onHighRollerToggle(bool highRollerEnabled)
	{
		if (highRollerEnabled == false)
		{
			initJackpotWithThisMachinesValues();
		}
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		initJackpotWithThisMachinesValues();
	}

	private void initJackpotWithThisMachinesValues()
	{
		LevelDefinition lDef = LevelManager.getLevelDefinition(machineName);
		// A machine with no level definition leaves the jackpot display as it was.
		if (lDef == null)
		{
			return;
		}

		// The jackpot is looked up by the level name and seeded with the level's jackpot seed.
		ProgressiveJackpot jackpot = JackPots.GetJackpotFromLevelName(lDef.levelName, lDef.jackpotSeed, false);
		if (uiJackPot != null)
		{
			uiJackPot.jackPot = jackpot;
			uiJackPot.Init();
		}

		if (potLevelUI != null)
		{
			potLevelUI.refreshUI(-1);
		}
	}

	private void UpdateJackpotValueWithLTO()
	{
		if (uiJackPot != null)
		{
			uiJackPot.ResetTotal();
		}
	}
}
