/*
 * Turns all game audio on or off from a saved PlayerPrefs choice, applying it in Start and again
 * whenever an "OnSoundOnOffToggled" notification arrives with a boolean "state" entry. SoundOn
 * sets the listener, SoundManager and NGUI volumes to full, unmutes and unpauses, then posts
 * "OnSoundTurnOn". SoundOff zeroes the same volumes and mutes and pauses, but posts nothing.
 * Neither path writes the choice back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class SoundStateManager : MonoBehaviour {
	static bool _isSoundEnabled;
	static bool soundSettingInitialized = false;
	public static bool isSoundEnabled
	{
		get
		{
			if(!soundSettingInitialized)
			{
				_isSoundEnabled = GetSavedSoundState();
			}
			return _isSoundEnabled;
		}
	}
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSoundOnOffToggled");
	}
	
	// Use this for initialization
	void Start () 
	{
		if(isSoundEnabled)
		{
			SoundOn();
		}
		else
		{
			SoundOff();
		}
	}
	
	static bool GetSavedSoundState()
	{
		// Sound defaults on when no key is stored, except in the editor, where the first run
		// stores 0 so later reads find the key.
		bool newValue = true;
		if(PlayerPrefs.HasKey("AudioPlaybackEnabled"))
		{
			newValue = PlayerPrefs.GetInt("AudioPlaybackEnabled") != 0;
		}
		// when we don't have any value, it means it's the first time this game is started.
		// in the editor we default sound OFF
		else if(Application.isEditor)
		{
			PlayerPrefs.SetInt("AudioPlaybackEnabled", 0);
			newValue = false;
		}
		return newValue;
	}
	
	public void OnSoundOnOffPressed(bool isChecked)
	{
		if(isChecked)
		{
			SoundOn();
		}
		else
		{
			SoundOff();
		}
	}
	
	public void OnSoundOnOffToggled(Notification notification)
	{
		// The notification must carry a boxed bool under "state", or the unboxing cast throws.
		bool isChecked = (bool)notification.data["state"];
		OnSoundOnOffPressed(isChecked);
	}
	
	void SoundOn()
	{
		AudioListener.volume = 1;
		SoundManager.SetVolume(1);
		SoundManager.MuteMusic(false);
		SoundManager.UnPause();
		NGUITools.soundVolume = 1;
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSoundTurnOn", new Hashtable() {
			{"state", true}
		});
	}
	
	void SoundOff()
	{
		AudioListener.volume = 0;
		SoundManager.SetVolume(0);
		NGUITools.soundVolume = 0;
		SoundManager.MuteMusic(true);
		SoundManager.Pause();
	}
}
