/*
 * Holds the game's sound clips as inspector-serialized groups and plays them through SoundManager,
 * as a singleton that persists across scenes. Awake spawns a SoundManager from a prefab and
 * subscribes to scene notifications. Start saves the default clips, and on each scene change the
 * current level's soundSet overrides are applied in the game scene and the saved defaults are put
 * back elsewhere. Nested types add stepped sound sequences with stereo panning by reel, a
 * stoppable anticipation loop, and music tracks that can be looked up by name.
 */
using UnityEngine;


public class SlotsSounds : MonoSingleton<SlotsSounds>
{	
	[Tooltip("Debug sound events and sounds not found")]
	public bool debug;

	#region sound effects libraries

	[System.Serializable]
	public class SoundEffectsRewards
	{
		public AudioClip getCoupon;
		public AudioClip getKey;
		public AudioClip getStar;
		public AudioClip getWild;
		[System.NonSerialized]
		public AudioClip getWildOriginal;
	
		public AudioClip freeSpinsStartSound;
		public AudioClip stairwayStartSound;
		public AudioClip levelUp;
		public AudioClip levelUpVIP;
        public AudioClip powerupChargeSpin;
        public AudioClip powerupChargeEarned;
        public AudioClip multiplierChange;
        public AudioClip cashBack;
	}
	public SoundEffectsRewards rewards;

	[System.Serializable]
	public class SoundEffectsWins
	{
		public AudioClip[] tinyWinSound;
		public AudioClip[] smallWinSound;
		public AudioClip[] midWinSound;
		public AudioClip[] bigWinSound;
		public AudioClip bigWinCountUp;
		
		public AudioClip doubleUpWinSound;
		public AudioClip flashingWinSound;
		
		public AudioClip collectWinSound;
	}
	public SoundEffectsWins wins;

	[System.Serializable]
	public class SoundSequence
	{
		public AudioClip[] sounds;
		public bool random;
		/// <summary>
		/// After Reset this is -1; the first PlayNext then plays index 0 and later calls step
		/// forward and stay on the last clip.
		/// </summary>
		private int currentIndex;

		// Play the next sound - If no capped id is passed, then we don't cap - Pass a reel (reelNumber) and we will pan
		public void PlayNext(string cappedID = "UI", int reelNumber = -1)
		{
			if (sounds.Length > 0)
			{
				if (random)
					currentIndex = Random.Range(0, sounds.Length);
				else
					currentIndex = Mathf.Min(currentIndex+1, sounds.Length-1);

                // Pan is used only when a reel is given; otherwise the sound plays centered.
                float pan = (reelNumber > -1) ? GetStereoPanFromReelNumber(reelNumber) : 0.0f;
				SoundManager.PlayCappedSFX(sounds[currentIndex], cappedID, float.MaxValue, float.MaxValue, Vector3.zero, pan);
			}
		}

		public void Reset()
		{
			currentIndex = -1;
		}

        private float GetStereoPanFromReelNumber(int reelNumber)
        {
            // Reel 0 maps to -1 (left) and the last reel to +1 (right). With 5 reels maxReels is
            // 4, so reel 2 gives 2/4*2-1 = 0; higher reel numbers are clamped to the last reel.
            int maxReels = (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - 1);
            return ((((float)Mathf.Min(reelNumber, maxReels)) / maxReels) * 2.0f) - 1f;
        }
	}
	
	[System.Serializable]
	public class SoundEffectsReels
	{
		public SoundSequence stop;
		public SoundSequence scatterStop;
		public SoundSequence stairwayStop;
		public SoundSequence tumbleStop;
		public AudioClip nudge;
		public AudioClip stackStreak;
		public AudioClip expandingWild;
		[System.NonSerialized]
		public AudioClip expandingWildOriginal;
        public AudioClip powerSpinBackgroundLoop;
		public AudioClip spinLongerAnticipation;
		[SerializeField]
		private AudioClip spinLongerAnticipationLoop;
		public AudioClip[] grendeSymbolSounds;
		private AudioSource spinLongerLoop;
        public AudioClip meltyReelSpecialSymbolSound;

		public void PlaySpinLongerLoop()
		{
			if(spinLongerAnticipationLoop != null)
			{
				// Any loop already running is stopped first, so only one loop handle is held at a
				// time. With no loop clip, the one-shot anticipation clip plays instead.
				if(spinLongerLoop != null)
				{
					spinLongerLoop.Stop();
					spinLongerLoop = null;
				}
				spinLongerLoop = SoundManager.PlaySFX(spinLongerAnticipationLoop);
			}
			else if(spinLongerAnticipation != null)
			{
				SoundManager.PlaySFX(spinLongerAnticipation);
			}
		}
		
		public void StopSpinLongerLoop()
		{
			// The one-shot anticipation clip plays only when a loop was actually running.
			if(spinLongerLoop != null)
			{
				SoundManager.StopSFXObject(spinLongerLoop);
				spinLongerLoop = null;
				SoundManager.PlaySFX(spinLongerAnticipation);
			}
		}
	}
	public SoundEffectsReels reels;

	[System.Serializable]
	public class SoundEffectsUIControls
	{
		public AudioClip autoSpinStart;
		public AudioClip autoSpinStop;
		
		public AudioClip betRaised;
		public AudioClip betLowered;
		public AudioClip betLockedWarm;
		[System.NonSerialized]
		public AudioClip betLockedWarmOriginal;
		public AudioClip betLockedFire;
		[System.NonSerialized]
		public AudioClip betLockedFireOriginal;
		public AudioClip betUnlocked;
		[System.NonSerialized]
		public AudioClip betUnlockedOriginal;
	}
	public SoundEffectsUIControls controls;

	[System.Serializable]
	public class SoundEffectsUIGeneral
	{
		public AudioClip popupOpen;
		public AudioClip popupClose;
		public AudioClip buttonClick;
		public AudioClip buttonBackClick;		
	}
	public SoundEffectsUIGeneral general;
	#endregion

	[System.Serializable]
	public class SoundMusic
	{
		public string name;
		public AudioClip music;		
		public float volume = 1.0f;
		
		public void Play ()
		{
			if(MonoSingleton<SlotsSounds>.Instance.debug)
				Debug.Log("playing " + music.name);

            // SetVolume is called before Play, so the track's volume setting is applied when it
            // starts.
            SoundManager.SetVolume(volume);
			 SoundManager.Play(music, true);
		}
	}
	
	[System.Serializable]
	public class Music
	{
		public SoundMusic[] tracks;
		
		public void Stop()
		{
            SoundManager.StopMusic();
		}
		
		public bool PlayByName (string name)
		{
			bool foundSong = false;

			foreach (SoundMusic soundTrack in tracks)
			{
				// Names are compared case-insensitively and the first matching track wins. The
				// method returns false when no track matches.
				if(soundTrack.name.ToLower() == name.ToLower())
				{
					Debug.LogError(soundTrack.name.ToLower() + " vs " + name.ToLower());
					foundSong = true;
					soundTrack.Play();
					break;
				}
			}
			
			if(!foundSong)
			{
				if(MonoSingleton<SlotsSounds>.Instance.debug)
					Debug.LogError("SlotsSounds: Did not find music track '" + name + "'");
				
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	public Music music;

	public SoundManager soundManagerPrefab;
	public GameObject soundManagerPrefabObject;
	int grenadeSoundIndex = -1;

	void OnCurrentSceneDetected(Notification n)
	{
		if(Game.currentScene == Game.GameScenes.game)
		{
			LoadMachineSpecificSounds();
		}
		else
		{
			ResetMachineSpecificSounds();
		}

        SoundManager.StopSFX();
	}

	void Awake()
	{		
		if (this.soundManagerPrefab)
		{
			GameObject instance = null;

			// The GameObject prefab is used when set; otherwise the SoundManager component prefab
			// is instantiated. Either way the scene observer is registered only when
			// soundManagerPrefab is assigned.
			if(soundManagerPrefabObject != null) instance = Instantiate(soundManagerPrefabObject) as GameObject;
			else instance = (Instantiate(soundManagerPrefab) as SoundManager).gameObject;

	    	if (!instance) Debug.LogError("Counld not instantiate sound manager");

			NotificationCenter.DefaultCenter.AddObserver(this, "OnCurrentSceneDetected");
	   	}
	   	else
	   	{
	   		Debug.LogError("soundManagerPrefab not set in SlotSounds");
	   	}
	}

	void Start()
	{
		// The defaults must be saved before ResetMachineSpecificSounds runs, because it copies
		// from these fields.
		InitOriginalSounds();
		// Sounds should persist between scene changes
		DontDestroyOnLoad(gameObject);

		// Applies the level overrides when the object starts inside the game scene.
		if(Game.currentScene == Game.GameScenes.game)
		{
			LoadMachineSpecificSounds();
		}
	}

	void InitOriginalSounds()
	{
		rewards.getWildOriginal = rewards.getWild;
		controls.betLockedWarmOriginal = controls.betLockedWarm;
		controls.betLockedFireOriginal = controls.betLockedFire;
		controls.betUnlockedOriginal = controls.betUnlocked;
		reels.expandingWildOriginal = reels.expandingWild;
	}

	void ResetMachineSpecificSounds()
	{
		rewards.getWild = rewards.getWildOriginal;
		controls.betLockedWarm = controls.betLockedWarmOriginal;
		controls.betLockedFire = controls.betLockedFireOriginal;
		controls.betUnlocked = controls.betUnlockedOriginal;
		reels.expandingWild = reels.expandingWildOriginal;
	}

	void LoadMachineSpecificSounds()
	{
		// Each override is applied only when the level's soundSet has that clip; otherwise the
		// current clip stays.
		if(LevelManager.CurrentLevel.soundSet == null)
			return;
		
		if(LevelManager.CurrentLevel.soundSet.wildSoundOverride)
		{
			rewards.getWild = LevelManager.CurrentLevel.soundSet.wildSoundOverride;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betLockedWarm)
		{
			controls.betLockedWarm = LevelManager.CurrentLevel.soundSet.betLockedWarm;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betLockedFire)
		{
			controls.betLockedFire = LevelManager.CurrentLevel.soundSet.betLockedFire;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betUnlocked)
		{
			controls.betUnlocked = LevelManager.CurrentLevel.soundSet.betUnlocked;
		}
		
		if(LevelManager.CurrentLevel.soundSet.expandingWildOverride)
		{
			reels.expandingWild = LevelManager.CurrentLevel.soundSet.expandingWildOverride;
		}

        // The level's music is registered as a sound connection under the level name.
        if (LevelManager.CurrentLevel.soundSet.backgroundMusic)
        {
            SoundConnection connection = new SoundConnection(LevelManager.CurrentLevel.levelName, new AudioClip[] { LevelManager.CurrentLevel.soundSet.backgroundMusic });
            SoundManager.ReplaceSoundConnection(connection);
        }
	}

	public void PlaySound(AudioClip audioClip, string cappedID = "UI", bool randomPitch = false)
	{
		// When randomPitch is set, a pitch between 0.96 and 1.03 gives repeated clips slight
		// variety.
		float pitch = (randomPitch) ? Random.Range(0.96f, 1.03f) : 1.0f;
		SoundManager.PlayCappedSFX(audioClip, cappedID, float.MaxValue, pitch, Vector3.zero, 0.0f);

		if(debug)
			Debug.Log("PlaySound " + audioClip);
	}

	public void PlaySound(AudioClip[] audioClip, string cappedID = "UI")
	{
		// Random.Range with integer bounds excludes the upper bound, so the index is always within
		// the array.
		SoundManager.PlayCappedSFX(audioClip[Random.Range(0, audioClip.Length)], cappedID);

		if(debug)
			Debug.Log("PlaySound " + audioClip);		
	}

	/// <summary>
	/// Resets the sequences so we play sounds from the start (first entry in the sequence list)
	/// </summary>
	public void ResetSoundSequences()
	{
		reels.stop.Reset();
		reels.stairwayStop.Reset();
		reels.scatterStop.Reset();
	}

	public void OnSoundOnOffPressed(bool isChecked)
	{
        // The SoundStateManager is searched for on every press; nothing happens when none exists
        // in the scene.
        SoundStateManager soundStateManager = FindObjectOfType(typeof(SoundStateManager)) as SoundStateManager;
        if (soundStateManager != null)
        {
            soundStateManager.OnSoundOnOffPressed(isChecked);
        }

	}

	public AudioClip GetGrenadeSound()
	{
		// Steps through the clips and then repeats the last one: with 3 clips, calls return
		// indices 0, 1, 2, 2 and so on until ResetGrenadeSound restarts at 0.
		grenadeSoundIndex++;
		if(grenadeSoundIndex >= reels.grendeSymbolSounds.Length -1)
		{
			grenadeSoundIndex = reels.grendeSymbolSounds.Length -1;
		}
		return reels.grendeSymbolSounds[grenadeSoundIndex];
	}

	public void ResetGrenadeSound()
	{
		grenadeSoundIndex = -1;
	}
}
