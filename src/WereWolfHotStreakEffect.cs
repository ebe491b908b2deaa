/*
 * Drives a three-state warming and hot streak display for the werewolf machine from spin results.
 * After each spin, OnSpinEnded moves Off to Warming while the bet selection is locked and there is
 * no hot streak. It moves Warming to HotStreak when the machine reports a hot streak, and returns
 * to Off when there is neither a streak nor a lock. Each step also switches the effect roots,
 * sounds and music. The state guards every transition, so repeated calls do nothing and HotStreak
 * is reached only through Warming. Player wins update the winnings label shortly afterwards, but
 * only during a hot streak.
 */
using UnityEngine;

public class WereWolfHotStreakEffect : MonoBehaviour
{
	public enum HotStreakState
	{
		Off,
		Warming,
		HotStreak
	}
	public HotStreakState state;
	
	WerewolfSlotMachine werewolfMachine;
	
	[Header("Warming up effect")]
	public Transform warmingRoot;
	[Header("Hot Streak effect")]
	public Transform hotStreakRoot;
	
	[SerializeField]
	CountUpLabel winningsLabel;
	
	void Start()
	{
		werewolfMachine = SlotsEngine.Instance.machine as WerewolfSlotMachine;
		// Observers are added only for a werewolf machine, since the handlers read its hotStreak
		// flag; both roots are hidden either way.
		if ( werewolfMachine != null )
		{
			NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
			NotificationCenter.DefaultCenter.AddObserver( this, "OnPlayerWin" );
		}
		
		NGUITools.SetActiveSelf( warmingRoot.gameObject, false );
		NGUITools.SetActiveSelf( hotStreakRoot.gameObject, false );
		state = HotStreakState.Off;
	}

	void OnSpinEnded()
	{
		if ( !werewolfMachine.hotStreak && SlotsEngine.Instance.betSelectionLocked )
		{
			StartWarming();
		}
		else if ( werewolfMachine.hotStreak )
		{
			StartHotStreak();
		}
		else
		{
			StopHotStreak();
		}
	}

	void StartWarming()
	{
		if ( state == HotStreakState.Off )
		{
			state = HotStreakState.Warming;
			
			NGUITools.SetActiveSelf( warmingRoot.gameObject, true );
			NGUITools.SetActiveSelf( hotStreakRoot.gameObject, false );

			SoundManager.PlaySFX( MonoSingleton<SlotsSounds>.Instance.controls.betLockedWarm, false, 0.3f, float.MaxValue, float.MaxValue );
			
			// Hide the status bar controls
			MonoSingleton<GameControlUI>.Instance.HideStatusBar( ToggleStatusBarPosition.ControlsType.TopStatusBar );
		}
	}
	
	public void StartHotStreak()
	{
		if ( state == HotStreakState.Warming )
		{
			state = HotStreakState.HotStreak;

			NGUITools.SetActiveSelf( warmingRoot.gameObject, false );
			NGUITools.SetActiveSelf( hotStreakRoot.gameObject, true );
			
			SoundManager.PlaySFX( MonoSingleton<SlotsSounds>.Instance.controls.betLockedFire, false, 0.3f, float.MaxValue, float.MaxValue );

			// Free spin music plays only if the current level's sound set defines it.
			if ( LevelManager.CurrentLevel.soundSet != null
				&& LevelManager.CurrentLevel.soundSet.freeSpinsMusic != null
			)
			{
				SoundManager.Play( LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true );
			}
		}
	}
	
	void StopHotStreak()
	{
		if ( state != HotStreakState.Off )
		{
			state = HotStreakState.Off;
			
			NGUITools.SetActiveSelf( warmingRoot.gameObject, false );
			NGUITools.SetActiveSelf( hotStreakRoot.gameObject, false );
			
			SoundManager.PlaySFX( MonoSingleton<SlotsSounds>.Instance.controls.betUnlocked, false, 0.3f, float.MaxValue, float.MaxValue );
			
			if( LevelManager.CurrentLevel.soundSet != null )
			{
				if( LevelManager.CurrentLevel.soundSet.backgroundMusic == null )
				{
					SoundManager.StopMusic();
				}
				else
				{
					SoundManager.PlayConnection( LevelManager.currentLevelName, false );
				}
			}
			
			// Show the status bar controls
			MonoSingleton<GameControlUI>.Instance.ShowStatusBar( ToggleStatusBarPosition.ControlsType.TopStatusBar );
			MonoSingleton<FreeSpinUI>.Instance.SpinResults( 0 );
		}
	}
	
	void OnPlayerWin()
	{
		// Cancels any pending SetTotalWin, so back-to-back wins update the label once, 0.35
		// seconds after the last win.
		CancelInvoke();
		Invoke( "SetTotalWin", 0.35f );
	}
	
	void SetTotalWin()
	{
		if ( state == HotStreakState.HotStreak )
		{
			SlotsEngine slotsEngine = SlotsEngine.Instance;
			// During a big-win event the label shows this spin's final payout; otherwise it shows
			// the running free spin total.
			winningsLabel.SetText( slotsEngine.currentGameEvent != null && slotsEngine.currentGameEvent.type == GameEvent.Type.BigWins ? slotsEngine.machine.finalCreditPayout : SlotsEngine.Instance.machine.totalFreespinPayout );
		}
	}
}
