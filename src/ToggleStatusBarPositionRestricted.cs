/*
 * Adds a gate to every status-bar handler: each override forwards to the base slide only when
 * CanPerform allows it. CanPerform finds the running machine through the self-generating
 * SlotsEngine singleton. It refuses when the machine's type matches an entry and the machine's
 * next token equals one of that entry's spin types. With no entries, every show and hide goes
 * through.
 */
using UnityEngine;

public class ToggleStatusBarPositionRestricted : ToggleStatusBarPosition
{
    [System.Serializable]
    public class SpinControlToggleRestrictions
    {
        public SlotMachine.MachineType machineTypes = SlotMachine.MachineType.AdamEve;
        public SlotMachine.SpinType[] spinTypes = new SlotMachine.SpinType[0];
    }

    /// <summary>
    /// Each entry pairs one machine type with a set of spin types. A match on both blocks the
    /// slide, for show and hide alike.
    /// </summary>
    [SerializeField] private SpinControlToggleRestrictions[] ignoreRestrictions = new SpinControlToggleRestrictions[0];

	public override void OnShowBottomStatusBar()
	{
		if(CanPerform())
        {
            base.OnShowBottomStatusBar();
        }
	}
	public override void OnHideBottomStatusBar()
	{
		if(CanPerform())
        {
            base.OnHideBottomStatusBar();
        }
	}
	
	
	public override void OnShowTopStatusBar()
	{
		if(CanPerform())
        {
            base.OnShowTopStatusBar();
        }
	}
	public override void OnHideTopStatusBar()
	{
        if (CanPerform())
        {
            base.OnHideTopStatusBar();
        }
	}
	
	
	public override void OnShowRightStatusBar()
	{
        if (CanPerform())
        {
            base.OnShowRightStatusBar();
        }
	}
	public override void OnHideRightStatusBar()
	{
        if (CanPerform())
        {
            base.OnHideRightStatusBar();
        }
	}

    public override void OnShowLeftStatusBar()
    {
        if (CanPerform())
        {
            base.OnShowLeftStatusBar();
        }
    }
    public override void OnHideLeftStatusBar()
    {
        if (CanPerform())
        {
            base.OnHideLeftStatusBar();
        }
    }

    public override void OnShowBetControls()
    {
        if (CanPerform())
        {
            base.OnShowBetControls();
        }
    }
    public override void OnHideBetControls()
    {
        if (CanPerform())
        {
            base.OnHideBetControls();
        }
    }
    
    private bool CanPerform ()
    {
        if (ignoreRestrictions.Length > 0)
        {
            for (int i = 0; i < ignoreRestrictions.Length; i++)
            {
                // Several entries may share a machine type, and each one is checked in turn. An
                // entry with an empty spin-type list never blocks.
                if (ignoreRestrictions[i].machineTypes == MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type)
                {
                    for (int j = 0; j < ignoreRestrictions[i].spinTypes.Length; j++)
                    {
                        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == ignoreRestrictions[i].spinTypes[j])
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
}
