// The game's sound player: music by level (sound connections), one-shot and looping effects on
// pooled audio sources, effects capped to one at a time per id, volume, mute and pause. Plays
// nothing audible here but keeps every source's state.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour whose state is mostly static, so connections, caps, volume and mute outlive any
/// one instance; the music source and the pooled effect sources live on a single GameObject kept
/// across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set by Instance or by Awake; the static methods that only touch existing sources read this
	/// field directly, so they never create a manager.
	/// </summary>
	private static SoundManager instance;
	private static readonly List<SoundConnection> connections = new List<SoundConnection>();
	/// <summary>
	/// Maps a capped id to the source last started for it. Entries are never removed, and a pooled
	/// source can later play another clip, which is why PlayCappedSFX also compares the clip.
	/// </summary>
	private static readonly Dictionary<string, AudioSource> capped = new Dictionary<string, AudioSource>();
	/// <summary>
	/// Kept between 0 and 1 by SetVolume. It is copied to the music source on each Play and
	/// multiplied into every effect's volume.
	/// </summary>
	private static float volume = 1f;
	private static bool musicMuted;
	private static float crossDuration = 1f;
	/// <summary>
	/// Read back only while the music source is actually playing.
	/// </summary>
	private static AudioClip currentSong;

	private AudioSource music;
	private readonly List<AudioSource> effects = new List<AudioSource>();

	/// <summary>
	/// Created on first use and marked DontDestroyOnLoad, so one manager serves every scene.
	/// </summary>
	private static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Added lazily with playOnAwake off, so the music stays silent until Play is called.
	/// </summary>
	private AudioSource Music
	{
		get
		{
			if (music == null)
			{
				music = gameObject.AddComponent<AudioSource>();
				music.playOnAwake = false;
			}
			return music;
		}
	}

	/// <summary>
	/// A second manager removes only its own component, leaving the first one in charge.
	/// </summary>
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
	}

	// ---- music

	public static void Play(AudioClip clip, bool loop)
	{
		AudioSource source = Instance.Music;
		currentSong = clip;
		source.clip = clip;
		source.loop = loop;
		// Mute and volume are applied on every Play, so a MuteMusic call made before the source
		// existed still takes effect.
		source.mute = musicMuted;
		source.volume = volume;
		// A null clip stops the music, and GetCurrentSong then returns null.
		if (clip != null)
		{
			source.Play();
		}
		else
		{
			source.Stop();
		}
	}

	public static AudioClip GetCurrentSong()
	{
		// A paused source is not playing, so a paused song also reads as null.
		return instance != null && instance.music != null && instance.music.isPlaying ? currentSong : null;
	}

	public static void StopMusic()
	{
		if (instance != null && instance.music != null)
		{
			instance.music.Stop();
		}
		currentSong = null;
	}

	public static void MuteMusic(bool mute)
	{
		musicMuted = mute;
		if (instance != null && instance.music != null)
		{
			instance.music.mute = mute;
		}
	}

	public static void Pause()
	{
		if (instance != null && instance.music != null)
		{
			instance.music.Pause();
		}
	}

	public static void UnPause()
	{
		if (instance != null && instance.music != null)
		{
			instance.music.UnPause();
		}
	}

	public static void SetVolume(float newVolume)
	{
		// For example, 1.5 becomes 1 and -0.2 becomes 0.
		volume = Mathf.Clamp01(newVolume);
		AudioListener.volume = volume;
	}

	// Seconds one song takes to fade into the next.
	public static void SetCrossDuration(float duration)
	{
		crossDuration = Mathf.Max(0f, duration);
	}

	// ---- connections

	// The index of the connection for the level, or -1.
	public static int SoundConnectionsContainsThisLevel(string level)
	{
		return connections.FindIndex(c => c.level == level);
	}

	public static void ReplaceSoundConnection(SoundConnection connection)
	{
		// Replacing in place keeps one connection per level, provided connections are only added
		// here.
		int index = SoundConnectionsContainsThisLevel(connection.level);
		if (index >= 0)
		{
			connections[index] = connection;
		}
		else
		{
			connections.Add(connection);
		}
	}

	// Plays the connection's song at songIndex, looping; a song already playing is kept unless restart.
	public static void PlayConnection(string level, bool restart = false, int songIndex = 0)
	{
		int index = SoundConnectionsContainsThisLevel(level);
		if (index < 0)
		{
			return;
		}
		AudioClip[] songs = connections[index].soundsToPlay;
		if (songs.Length == 0)
		{
			return;
		}
		// Out-of-range indexes are clamped: index 5 with three songs plays the third, and -1 plays
		// the first.
		AudioClip song = songs[Mathf.Clamp(songIndex, 0, songs.Length - 1)];
		// A stopped or paused song reads as null, so the song starts again even when it is the
		// same clip.
		if (!restart && song == GetCurrentSong())
		{
			return;
		}
		Play(song, true);
	}

	// ---- effects

	public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue,
		Vector3 location = default(Vector3), Action runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.Duck, float duckVolume = 0f, float duckPitch = 1f)
	{
		if (clip == null)
		{
			return null;
		}
		AudioSource source = Instance.FreeEffectSource();
		source.clip = clip;
		source.loop = looping;
		// float.MaxValue means no volume was given. A volume of 0.5 with a manager volume of 0.8
		// gives 0.4.
		source.volume = (volume == float.MaxValue ? 1f : volume) * SoundManager.volume;
		source.pitch = pitch == float.MaxValue ? 1f : pitch;
		// The pan is reset because a pooled source may still carry a pan set by PlayCappedSFX.
		source.panStereo = 0f;
		source.transform.position = location;
		if (delay > 0f)
		{
			source.PlayDelayed(delay);
		}
		else
		{
			source.Play();
		}
		if (runOnEndFunction != null)
		{
			Instance.StartCoroutine(Instance.CallWhenDone(source, clip, runOnEndFunction));
		}
		return source;
	}

	// Plays the effect unless one with the same id is still playing.
	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), float pan = 0f)
	{
		AudioSource playing;
		// The effect is skipped only while this id's source is still playing the same clip;
		// another clip under the same id plays.
		if (cappedID != null && capped.TryGetValue(cappedID, out playing) && playing != null && playing.isPlaying && playing.clip == clip)
		{
			return null;
		}
		AudioSource source = PlaySFX(clip, false, 0f, volume, pitch, location);
		if (source != null)
		{
			// Set after PlaySFX, which has just reset the pan to 0.
			source.panStereo = Mathf.Clamp(pan, -1f, 1f);
			if (cappedID != null)
			{
				capped[cappedID] = source;
			}
		}
		return source;
	}

	public static void StopSFXObject(AudioSource source)
	{
		if (source != null)
		{
			source.Stop();
			source.loop = false;
		}
	}

	public static void StopSFX()
	{
		if (instance == null)
		{
			return;
		}
		foreach (AudioSource source in instance.effects)
		{
			if (source != null)
			{
				source.Stop();
			}
		}
	}

	/// <summary>
	/// Returns the first idle source. Otherwise the pool grows by one source on its own child
	/// object, so each source has its own position; the pool never shrinks.
	/// </summary>
	private AudioSource FreeEffectSource()
	{
		foreach (AudioSource source in effects)
		{
			if (source != null && !source.isPlaying)
			{
				return source;
			}
		}
		GameObject holder = new GameObject("SFX " + effects.Count);
		holder.transform.parent = transform;
		AudioSource created = holder.AddComponent<AudioSource>();
		created.playOnAwake = false;
		effects.Add(created);
		return created;
	}

	private System.Collections.IEnumerator CallWhenDone(AudioSource source, AudioClip clip, Action done)
	{
		// The wait ends when the source is destroyed, handed another clip or stopped, so done also
		// runs after StopSFX.
		while (source != null && source.clip == clip && source.isPlaying)
		{
			yield return null;
		}
		done();
	}
}
