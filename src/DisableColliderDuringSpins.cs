/*
 * Turns the attached Collider off while spins, free spins, active power-ups or auto spins are
 * under way, following the Inspector flags. Awake subscribes only to the start and end
 * notification pairs whose flag is set. A start notification disables the collider directly, while
 * each end notification and OnEnable re-run CheckStatus, which re-evaluates every flagged
 * condition. Unlike the button variant, it has no bet-lock flag and treats only FREESPIN, not
 * RESPIN, as a free spin.
 */
using UnityEngine;

public class DisableColliderDuringSpins : MonoBehaviour
{
    // Inspector parameters
    public bool disableDuringSpins = true; //spins
    public bool disableDuringFreeSpins = false;
    public bool disableDuringFreePowerUpActive = false;
    public bool disableDuringAutoSpins = false;

    // Cached component
    private Collider mCollider;

    private void Awake()
    {
        mCollider = transform.GetComponent<Collider>();

        //
        // Spin observers
        //
        if (disableDuringSpins)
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
        // Only acts in the game scene; elsewhere the collider keeps its current state.
        if (Game.currentScene == Game.GameScenes.game)
        {
			mCollider.enabled = !ShouldIDisableNow();
        }
    }
	
	private bool ShouldIDisableNow(){
		// Tutorial focus overrides every other condition and keeps the collider on.
		bool isTutorial = (SlotsApp.game != GlobalGameNames.GameNames.MainMenu) && MonoSingleton<UITutorialManager>.Instance.IsFocused;
		if (isTutorial)
		{	        
			return false;
		}
		
        if (disableDuringSpins && MonoSingleton<ReelsManager>.Instance.GetSpinState() != ReelsManager.State.IDLE)
		{	        
            return true;
		}

        // Reads the next queued spin type, so the result depends on the machine's state at the
        // moment an end notification arrives.
        if (disableDuringFreeSpins && SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
		{
			return true;
        }

        if (disableDuringAutoSpins && SlotsEngine.Instance.HasState(SlotsEngine.State.AUTOSPIN))
		{
			return true;
		}
		
		// Active (Don't Disable)
		return false;
	}
	
	private void OnSpinStarted()
	{
        if (disableDuringSpins)
		{
            mCollider.enabled = false;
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
            mCollider.enabled = false;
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
            mCollider.enabled = false;
		}
    }

    private void OnAutoSpinEnd()
    {
        CheckStatus();
    }

    private void OnPowerUpActivated()
    {
        // ShouldIDisableNow has no power-up check, so OnPowerUpStopped re-enables the collider
        // unless another flagged condition holds.
        if (disableDuringFreePowerUpActive)
		{	        
            mCollider.enabled = false;
		}
    }

    private void OnPowerUpStopped()
    {
        CheckStatus();
    }
}
