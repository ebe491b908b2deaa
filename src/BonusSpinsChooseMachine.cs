/*
 * Each time the object is enabled, it allows machine launching if that state manager exists. It
 * also fills the label with the localized choose-a-machine text, formatted with the bonus spin
 * count.
 */
using UnityEngine;

public class BonusSpinsChooseMachine : MonoSingleton <BonusSpinsChooseMachine>
{	
	public UILabel chooseAMachine;

	void OnEnable()
	{		
		if (MonoSingleton<MachineStateManager_03>.Instance)
		{
			MonoSingleton<MachineStateManager_03>.Instance.AllowMachineLaunching(true);
		}
		
		OnLocalize();
	}

	void OnLocalize()
	{
		if (!SpecialsManager.IsActive(SpecialsManager.extra_bonus_spins))
		{
			chooseAMachine.text = string.Format("[ffffff]" + Localization.Localize("choose_a_machine", string.Empty, false) + "[-]", Game.numberOfBonusSpins);
		}
		else
		{
			// The [-] before the count and [ffffff] after it close and reopen the white color, so
			// while the special is active the number is drawn outside the white text.
			chooseAMachine.text = string.Format("[ffffff]" + Localization.Localize("choose_a_machine", string.Empty, false) + "[-]", "[-]" + Game.numberOfBonusSpins + "[ffffff]");
		}
	}	
}
