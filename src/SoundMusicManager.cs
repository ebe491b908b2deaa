/*
 * Picks the background music for the current scene. It runs once at the end of the first frame,
 * again whenever a "OnCurrentSceneDetected" notification arrives, and whenever sound is turned on.
 * The main menu plays its named connection, a game level plays its own background music, a scene
 * whose name contains "club" plays the main menu connection, and any other scene stops the music.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundMusicManager : MonoBehaviour
{
	public string mainMenuSoundConnection = "MainMenu";
	
	private void Awake()
	{
		// The observers are registered in Awake, so notifications posted before Start are still
		// received.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCurrentSceneDetected");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSoundTurnOn");
	}
	
	private void Start()
	{		
		StartCoroutine(LateStart());
	}
	
	private void OnSoundTurnOn(Notification n)
	{
		// Music restarts only when the notification carries a "state" entry that converts to true.
		// Turning sound off does nothing here.
		if(n != null && n.data.ContainsKey("state") && Convert.ToBoolean(n.data["state"]))
		{
			PlayMusicAtLevelStart();
		}
	}
	
	private void OnCurrentSceneDetected(Notification n)
	{
		PlayMusicAtLevelStart();
	}
	
	private IEnumerator LateStart()
	{
		// Waiting until the end of the first frame lets other start-up code set the current scene
		// before music is chosen.
		yield return new WaitForEndOfFrame();
		PlayMusicAtLevelStart();
	}
	
	private void PlayMusicAtLevelStart()
	{
		if ( Game.currentScene == Game.GameScenes.MainMenu && !string.IsNullOrEmpty ( mainMenuSoundConnection ) )
		{
			SoundManager.StopMusic();
			SoundManager.SetCrossDuration(0.0f);
			SoundManager.PlayConnection( mainMenuSoundConnection , false, 0);
		}
		else if ( ( Game.currentScene == Game.GameScenes.game ) && ( LevelManager.CurrentLevel.soundSet.backgroundMusic != null ) )
		{
			// A result of -1 means no connection is registered under this level's name, so one is
			// built from the level's background music and registered before it is played.
			if(SoundManager.SoundConnectionsContainsThisLevel(LevelManager.CurrentLevel.levelName) == - 1)
			{
				SoundConnection sC = new SoundConnection(LevelManager.CurrentLevel.levelName, LevelManager.CurrentLevel.soundSet.backgroundMusic);
				SoundManager.ReplaceSoundConnection(sC);
			}
			SoundManager.SetCrossDuration(0.0f);
			SoundManager.PlayConnection( LevelManager.CurrentLevel.levelName , false, 0 );
		}
		else if(Application.loadedLevelName.ToLower().Contains("club"))
		{
			SoundManager.PlayConnection( this.mainMenuSoundConnection , false, 0);
			SoundManager.SetCrossDuration(0.0f);
		}
		else
		{
			SoundManager.SetCrossDuration(0.0f);
			SoundManager.StopMusic();
		}
	}
}
