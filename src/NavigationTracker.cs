/*
 * Keeps a stack of visited screens and replays it when a back action arrives. Screens are pushed
 * through AddScreen, and game scenes are pushed automatically as their levels load. The stack is
 * emptied whenever the lobby loads. ExecuteBackAction, reached through its notification or a
 * direct call, pops entries and returns to the previous screen by showing a profile, loading a
 * club, launching a game or loading the lobby.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

public class NavigationTracker : MonoSingleton<NavigationTracker>
{
	NavigationScreen backToScreen;
	Stack<NavigationScreen> screens = new Stack<NavigationScreen>();
	const string OnExecuteBackAction = "ExecuteBackAction";	
	OnClickLoadClub clubLoader;

	private const float LoadLobbyDelay = 0.65f;


	/// <summary>
	/// The back notification and the profile-closed notification are routed to the methods of the
	/// same names. Club loading reuses an OnClickLoadClub added to this object.
	/// </summary>
	void Awake()
	{
		if (clubLoader == null)
		{
			clubLoader = gameObject.AddComponent<OnClickLoadClub>();
		}
		NotificationCenter.DefaultCenter.AddObserver(this, OnExecuteBackAction);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClosePlayerProfile");
	}

	
	public NavigationScreen AddScreen(ScreenType screenType, string data, ProfileTab profileTab = ProfileTab.Profile)
	{
		NavigationScreen navScreen = new NavigationScreen();
		navScreen.stype = screenType;
		navScreen.data = data;
		navScreen.tab = profileTab;

		// Only the top entry is checked, so repeated pushes of the same screen collapse into one,
		// while a match deeper in the stack is pushed again.
		if(screens.Count > 0 && screens.Peek() == navScreen)
		{
			return screens.Peek();
		}
		screens.Push(navScreen);
				
		return navScreen;
	}


	void OnClosePlayerProfile()
	{
		if (IsScene(ScreenType.GameScene))
		{
			// Closing a profile inside a game with nothing recorded seeds the stack with the
			// current game, so a later back action can return to it.
			if(screens.Count == 0)
			{
				AddScreen(ScreenType.GameScene, LevelManager.currentLevelName, ProfileTab.Profile);
			}
		}
	}


	void OnLevelWasLoaded()
	{
		// Check whether we have landed inside a game!
		if(IsScene(ScreenType.GameScene))
		{
			AddScreen(ScreenType.GameScene, LevelManager.currentLevelName, ProfileTab.Profile);
		}
		else if(IsScene(ScreenType.LobbyScene))
		{
			// We have reset back to Lobby; so clear the stack
			screens.Clear();
		}
	}


	public void ExecuteBackAction(Notification n = null)
	{
		// The first pop discards the current screen. The second pop below removes the target as
		// well, so a launched game returns to the stack only when its level loads.
		if(screens.Count > 0)
		{
			// Pop the last screen!
			screens.Pop();
		}

		ScreenType backToScreenType;
		if(screens.Count == 0)
		{	
			// Stack empty, just load the lobby!
			backToScreenType = ScreenType.LobbyScene;
		}
		else
		{
			// Return back to the previous screen!
			backToScreen = screens.Pop();
			backToScreenType = backToScreen.stype;
		}

		switch(backToScreenType)
		{
			case ScreenType.Profile:
				UIPlayerProfileHandler.ShowPlayerProfile(backToScreen.data,backToScreen.tab);
				break;
			case ScreenType.ClubScene:
				ClosePlayerProfile();
				clubLoader.LoadClub(backToScreen.data);
				break;
			case ScreenType.GameScene:
				ClosePlayerProfile();

				// If we are already in that game; then nohting to be done!
				if(IsScene(ScreenType.GameScene) && LevelManager.currentLevelName == backToScreen.data)
				{
					return;
				}

				MachineStateManager_03.LaunchMachineFromAnyScene(backToScreen.data);
				break;
			case ScreenType.LobbyScene:
				ClosePlayerProfile();
				if(IsScene(ScreenType.LobbyScene))
				{
					return;
				}
				NotificationCenter.DefaultCenter.PostNotification(this, "OnMenuLoadingSoon");
				Invoke("LoadLobby", LoadLobbyDelay);
				break;
		}
	}
	
	private void ClosePlayerProfile()
	{
		if (MonoSingleton<UIPlayerProfileHandler>.Instance != null)
		{
			MonoSingleton<UIPlayerProfileHandler>.Instance.ClosePlayerProfile();
		}
	}

	public void ClearProfileScreen()
	{
		if(screens.Count == 0)
		{
			return;
		}

		NavigationScreen[] screenArray = screens.ToArray();
		screens.Clear();

		for(int i=screenArray.Length - 1; i >= 0; i--)
		{
			if(screenArray[i].stype != ScreenType.Profile)
			{
				screens.Push(screenArray[i]);
			}
		}
	}
	
	void LoadLobby()
	{
		// The scene name ends in _MainMenu, which IsScene recognises as the lobby because the
		// lowercase name contains "menu".
		string lobbyScene = App.Configuration.appConfig.gamePathName + "_MainMenu";
		Resources.UnloadUnusedAssets();
		SLCWrapper.LoadLevel(lobbyScene);
	}
	
	public bool IsScene(ScreenType screenType)
	{
		switch(screenType)
		{
			case ScreenType.ClubScene: return Application.loadedLevelName.ToLower().Contains("clubs");
			case ScreenType.GameScene: return Application.loadedLevelName.ToLower().Contains("game");
			case ScreenType.LobbyScene: return Application.loadedLevelName.ToLower().Contains("menu");
			case ScreenType.Profile: return true;	// Can come in multiple screen
			default: break;
		}
		
		return false;
	}
	
	void Log(string action)
	{
		int index = 0;
		StringBuilder sb = new StringBuilder();
		sb.Append(action).Append('\n');
		foreach (NavigationScreen screen in screens)
		{
			sb.Append(string.Format("{0}: {1}\n", index++, screen.ToString()));
		}
	}
}
