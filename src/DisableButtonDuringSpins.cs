/*
 * Enables or disables the attached UIButton according to Inspector flags for spins, free spins,
 * active power-ups, auto spins and a locked bet. Awake subscribes only to the notification pairs
 * whose flag is set. A start notification disables the button at once. Each end notification and
 * OnEnable call CheckStatus, which re-evaluates every flagged condition, so the button stays
 * disabled while any other condition still holds.
 */
using UnityEngine;

public class DisableButtonDuringSpins : MonoBehaviour
{
    // Inspector parameters
    public bool disableDuringSpins = true;
    public bool disableDuringFreeSpins = false;
    public bool disableDuringFreePowerUpActive = false;
    public bool disableDuringAutoSpins = false;
    [SerializeField]
    private bool disableDuringBetLocked = false;

    // Cached component
    private UIButton button;

    private void Awake()
    {
        button = transform.GetComponent<UIButton>();

        //
        // Spin observers
        //
        if (disableDuringSpins || disableDuringBetLocked)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        }

        //
        // Free spins observers
        //
        if (disableDuringFreeSpins)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
        }

        //
        // Free spins powerups observers
        //
        if (disableDuringFreePowerUpActive)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnPowerUpActivated");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnPowerUpStopped");
        }

        //
        // Auto spins observers
        //
        if (disableDuringAutoSpins)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnAutoSpinStart");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnAutoSpinEnd");
        }
    }

    private void OnEnable()
    {
        CheckStatus();
    }

    private void CheckStatus()
    {
        // Leaves the button untouched while this component is disabled.
        if (!enabled)
        {
            return;
        }
        // Outside the game scene the button keeps its current state.
        if (Game.currentScene == Game.GameScenes.game)
        {
			button.isEnabled = !ShouldIDisableNow();
        }
    }
	
	private bool ShouldIDisableNow(){
		bool isTutorial = (SlotsApp.game != GlobalGameNames.GameNames.MainMenu) && MonoSingleton<UITutorialManager>.Instance != null && MonoSingleton<UITutorialManager>.Instance.IsFocused;
		// While the tutorial has focus the button stays enabled, whatever else is going on.
		if (isTutorial)
		{	        
			return false;
		}

        if (disableDuringSpins && MonoSingleton<ReelsManager>.Instance.GetSpinState() != ReelsManager.State.IDLE)
        {
			return true;
        }

        if (disableDuringFreeSpins)
		{
            // A queued respin counts as a free spin here.
            if (SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN || SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN)
			{
				return true;
			}
        }

        if (disableDuringAutoSpins && SlotsEngine.Instance.HasState(SlotsEngine.State.AUTOSPIN))
        {
            return true;
        }

        if (disableDuringBetLocked && SlotsEngine.Instance.betSelectionLocked)
        {
            return true;
        }

		// Active (Don't Disable)
		return false;
	}

    private void OnSpinStarted()
    {
        // Guarded because this handler is also subscribed when only the bet-lock flag is set.
        if (disableDuringSpins)
        {
            button.isEnabled = false;
        }
    }

    private void OnSpinEnded()
    {
        CheckStatus();
    }

    private void OnFreeSpinsStart()
    {
        if (disableDuringFreeSpins)
        {
            button.isEnabled = false;
        }
    }

    private void OnFreeSpinsEnd()
    {
        CheckStatus();
    }

    private void OnAutoSpinStart()
    {
        if (disableDuringAutoSpins)
        {
            button.isEnabled = false;
        }
    }

    private void OnAutoSpinEnd()
    {
        CheckStatus();
    }

    private void OnPowerUpActivated()
    {
        if (disableDuringFreePowerUpActive)
        {
            button.isEnabled = false;
        }
    }

    private void OnPowerUpStopped()
    {
        // ShouldIDisableNow has no power-up check, so this re-enables the button unless another
        // flagged condition holds.
        CheckStatus();
    }
}
