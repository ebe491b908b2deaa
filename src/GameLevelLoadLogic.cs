using UnityEngine;

public class GameLevelLoadLogic
{
	const string clubsSceneName = "ClubsScene";
	const string scrapbooksSceneName = "ScrapbookScene";

	static string LoadedLevel
	{
		get { return Application.loadedLevelName; }
	}

	public static void Execute(string sceneName="")
	{
		// Overlay handling only looks at the scene being left and the one being entered; moving
		// between clubs and scrapbooks keeps the overlay on.
		if( LoadedLevel == clubsSceneName || LoadedLevel == scrapbooksSceneName ) // we are leaving scrapbooks_new or slots level
		{
			if (sceneName != clubsSceneName && sceneName != scrapbooksSceneName)
				SlotsEngine.Instance.RemoveOverlay("GameLevelLoadLogic");
		}
		if( sceneName == clubsSceneName || sceneName == scrapbooksSceneName ) // stoping for scrapbooks
		{
			SlotsEngine.Instance.AddOverlay("GameLevelLoadLogic");
		}

		// Must be recorded before the transition so ExecuteAfter can tell whether a game scene was
		// just left.
		Game.lastSceneLoaded = LoadedLevel;

		// Tell the game manager to leave .. shouldn't really be in here but don't know how to get the levelmanager to know about things going on inbetween..
		if(null != MachineStateManager_03.Instance)
			MachineStateManager_03.Instance.HandleSceneTransitionStarted();
		
		// clear out any async actions that we were doing
		AsyncExecution.Instance.HaltActions();
		
		// Halting async actions first keeps them from touching cached levels while those are
		// cleared.
		LevelManager.Instance.ClearCachedLevels();
	}

	public static void ExecuteAfter(string sceneName="")
	{
		Game.GameScenes gamescene = Game.GameScenes.other;
		// Scene kind is matched by substring, case-insensitive; "mainmenu" is tested first so a
		// name holding both maps to mainMenu.
		if(sceneName.ToLower().Contains("mainmenu"))
		{
			gamescene = Game.GameScenes.mainMenu;
		}
		else if(sceneName.ToLower().Contains("game"))
		{
			gamescene = Game.GameScenes.game;
		}
		
		// Leaving a game scene closes its session, and so does reloading one; lastLevel is only
		// stamped when the next scene is not a game.
		if(Game.lastSceneLoaded.ToLower().Contains("game"))
		{
			if (gamescene != Game.GameScenes.game)
			{
				// Should only happen once, but set this for if we did get into game scene twice without quitting in between
				SlotsGameSessionEventTracker.lastLevel = LevelManager.LastLevel;
			}
			SlotsGameSessionEventTracker.GameSessionComplete();
		}
		
		if(gamescene == Game.GameScenes.game)
		{
			SlotsGameSessionEventTracker.GameSessionStarted();

			// These two levels get a special event and are kept out of the bet prompt below; every
			// other level clears any active event.
			switch(LevelManager.currentLevelName)
			{
				case "CasinoRoyale":
					SlotsEngine.Instance.ActivateGameEvent(GameEventsManager.Instance.getEvent(GameEvent.Type.WinningsTarget));
					break;
					
				case "DollaBillz":
					SlotsEngine.Instance.ActivateGameEvent(GameEventsManager.Instance.getEvent(GameEvent.Type.BigWins));
					break;
					
				default:
					SlotsEngine.Instance.DeactivateGameEvent();
					break;

			}

			// Show bet prompt for allowed games if not bonus game.
			if(
				SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.BONUS
				&& App.Player.level >= 6
				&& IsBetPromptAllowedGame()
				&& (LevelManager.currentLevelName != "CasinoRoyale" && LevelManager.currentLevelName != "DollaBillz")
			)
			{
				ConnectionlessPopupManager.EnableWindow<BetPrompt>(129, true);
			}
		}
	}

	/// <summary>
	/// Only RumpleStiltzkin with one of two umbrella games allows the prompt; every other game
	/// returns false.
	/// </summary>
	static bool IsBetPromptAllowedGame()
	{
		GlobalGameNames.GameNames gameid = SlotsApp.game;
		
		switch(gameid)
		{
			case GlobalGameNames.GameNames.RumpleStiltzkin:
			{
				switch(SlotsApp.umbrellaGame)
				{
					case UmbrellaGames.GameNames.Umbrella_Captains_Treasure:
					case UmbrellaGames.GameNames.Umbrella_Underwater:
						return true;
						
					default:
						return false;
				}
			}

			default:
				return false;
		}
	}
}
