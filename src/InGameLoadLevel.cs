/*
 * Drives one machine tile in the in-game picker. SetLevel shows the machine's decal and optional
 * title sprite, and dims the tile with a VIP label while it is locked; a click on an unlocked tile
 * switches machines. LoadNewMachineFromMachine refuses during free spins or respins and stops the
 * reels or auto-spin if they are moving. Otherwise it selects the level, starts the transition
 * with a 1.5 second delay, adds a blocking overlay, hides the bottom status bar and posts
 * OnLevelLoadingSoon.
 */
using UnityEngine;
using System.Collections;

public class InGameLoadLevel : MonoBehaviour
{
	public UISprite titleSprite;
	public UISprite decal;
	public UIAtlas gameLogosAtlas;
	private string levelNombre = string.Empty;
	[SerializeField] private GameObject VipLabel;
	
	public void SetLevel(string level)
	{
		levelNombre = level;
		if (decal != null)
		{
			decal.spriteName = level;
			decal.MakePixelPerfect();
		}
		if (titleSprite != null)
		{
			// The title is optional: it shows only when the logo atlas has a sprite named after
			// the level plus _title.
			if (atlasContains(level + "_title"))
			{
				titleSprite.spriteName = level + "_title";
				titleSprite.MakePixelPerfect();
				NGUITools.SetActive(titleSprite.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(titleSprite.gameObject, false);
			}
		}
		if (!isUnlockedVipMachine())
		{
			this.decal.alpha = 0.6f;
			NGUITools.SetActive(this.VipLabel, true);
		}
		else
		{
			this.decal.alpha = 1f;
			NGUITools.SetActive(this.VipLabel, false);
		}
	}
	
	bool isUnlockedVipMachine()
	{
		// A machine is open if the player's VIP level meets the level's vipReqLevel, or if the
		// machine was unlocked on its own through VipUnlockedMachines.
		return DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2) >= LevelManager.Instance.GetLevelDefinition(this.levelNombre).vipReqLevel || App.Player.Properties.VipUnlockedMachines.Contains(this.levelNombre);
	}
	
	private bool atlasContains(string spriteName)
	{
		if (gameLogosAtlas == null) 
		{
			return false;
		}
		return gameLogosAtlas.GetListOfSprites(spriteName).size > 0;
	}
	
	void OnClick()
	{
		if ( isUnlockedVipMachine() )
		{
			PlaySelectedMachine();
		}
	}
	
	void PlaySelectedMachine( )
	{
		if ( string.IsNullOrEmpty( levelNombre ) )
			return;
		
		LoadNewMachineFromMachine( levelNombre );
	}

	public static void LoadNewMachineFromMachine(string levelName)
	{
		if(string.IsNullOrEmpty(levelName))
			return;
		
		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN 
		     || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN)
		{
			return;
		}
		// A click during a spin only stops the reels (or cancels auto-spin) and does not switch
		// machines. The player must click again once the reels are idle.
		if ((MonoSingleton<ReelsManager>.Instance != null) && (MonoSingleton<ReelsManager>.Instance.GetSpinState() != ReelsManager.SpinState.NotSpinning))
		{
			if(ButtonAutoSpin.Instance != null && ButtonAutoSpin.Instance.autoSpinActive)
			{
				ButtonAutoSpin.Instance.CancelAutoSpin();
			}else{
				MonoSingleton<ReelsManager>.Instance.StopButtonPressed();
			}
			return;
		}

		MonoSingletonSelfGenerating<SlotsEngine>.Instance.CancelAutoAndPending();
		
		LevelManager levelManager = LevelManager.Instance;
		
		if(levelManager == null)
		{
			Debug.LogError("Cannot switch machines when starting the game scene in editor, start from the main menu first");
			return;
		}
		
		// Nothing more happens if LevelManager does not accept the level, so no overlay or
		// notification is left behind.
		bool wasSelected = levelManager.SetCurrentLevel(levelName, true);
		if(!wasSelected)
		{
			return;
		}

		levelManager.loadLevelDelay = 1.5f;
		levelManager.StartTransitionToLevel();
		
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("InGameLoadLevel(blocking)");

		GameControlUI controlUi = MonoSingleton<GameControlUI>.Instance;

		if( null != controlUi )
		{
			MonoSingleton<GameControlUI>.Instance.HideStatusBar( ToggleStatusBarPosition.ControlsType.BottomStatusBar );
		}

		NotificationCenter.DefaultCenter.PostNotification( null, "OnLevelLoadingSoon", new Hashtable() );
	}
}
