/*
 * Routes every scene change through one path. It maps the requested name to a configured scene,
 * then runs the pre-load steps (timer, level logic, saving the player, closing windows) before the
 * load and one level-logic step after it.
 */
using UnityEngine;

public class SLCWrapper
{
	public static bool isQuitting = false;
	
	public static void LoadLevel(string sceneName)
	{
		// Any name other than the exact main menu or game name for the configured game path, and
		// not containing ClubsScene, is redirected to the first enabled scene.
		if(sceneName != App.Configuration.appConfig.gamePathName + "_MainMenu" && 
			sceneName != App.Configuration.appConfig.gamePathName + "_Game" &&
			!sceneName.Contains("ClubsScene"))
		{
			sceneName = App.Configuration.appConfig.EnabledScenes[0];
		}
		
		// The enabled entries may be asset paths. For example, "Assets/Scenes/X_Game.unity" is
		// reduced to "X_Game" by the steps below.
		if(sceneName.Contains("_Game"))
		{
			sceneName = App.Configuration.appConfig.EnabledScenes[1];
		}
		else if(sceneName.Contains("_MainMenu"))
		{
			sceneName = App.Configuration.appConfig.EnabledScenes[0];
		}
		
		string[] split = sceneName.Split('/');
		sceneName = split[split.Length -1];
		sceneName = sceneName.Replace(".unity", string.Empty);
		
		ExecuteBeforeLevelLoad(sceneName);
		
		// The new scene finishes loading in a later frame, so ExecuteAfterLevelLoad runs while the
		// old scene is still in place.
		Application.LoadLevel(sceneName);
		
		ExecuteAfterLevelLoad(sceneName);
	}

    public static void LoadLevel(int levelIndex)
    {
        // With only an index available, this fixed text is passed as the scene name to the timer
        // and the level logic.
        ExecuteBeforeLevelLoad("loaded via number index");

        Application.LoadLevel(levelIndex);

        ExecuteAfterLevelLoad("loaded via number index");
    }
	
	private static void ExecuteBeforeLevelLoad(string sceneName)
	{
		LoadTimer.Instance.StartTimer(Application.loadedLevelName + " -> " + sceneName, true);
		
		GameLevelLoadLogic.Execute(sceneName);
		
		App.Player.SaveState();
		
		// Empties the window queue before the scene changes so that no queued window opens into
		// the new scene.
		AbstractWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
		
		// force close current sale window (if needed) bc it's a pain to deal with module loading vs. scene loading elsewhere
		if(null != SaleWindowManager.Instance)
        {
			SaleWindowManager.Instance.CloseCurrentWindow();
        }
	}
	
	private static void ExecuteAfterLevelLoad(string sceneName)
	{
		GameLevelLoadLogic.ExecuteAfter(sceneName);
	}
	
	public void OnApplicationQuit()
	{
		isQuitting = true;
	}
	
	[RuntimeInitializeOnLoadMethod]
	private static void RegisterQuitHandler()
	{
		Application.quitting += () => isQuitting = true;
	}
}
