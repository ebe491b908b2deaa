// Ties a level (or any named scene) to the songs the sound manager plays there.
using UnityEngine;

public class SoundConnection
{
	public string level;
	public AudioClip[] soundsToPlay;

	public SoundConnection(string level, params AudioClip[] songs)
	{
		this.level = level;
		soundsToPlay = songs ?? new AudioClip[0];
	}
}
