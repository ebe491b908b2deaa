// The sounds a machine brings: music, spin and feature sounds, and the overrides of the shared ones.
using UnityEngine;

public class MachineSoundSet : ScriptableObject
{
	public AudioClip backgroundMusic;
	public AudioClip freeSpinsMusic;
	public AudioClip spinButtonSound;
	public AudioClip[] spinningSounds = new AudioClip[0];
	public bool loopSpinningSounds = true;
	public AudioClip respin;
	public AudioClip specialFeatureWin;
	public AudioClip symbolLocked;
	public AudioClip wildSoundOverride;
	public AudioClip expandingWildOverride;
	public AudioClip betLockedWarm;
	public AudioClip betLockedFire;
	public AudioClip betUnlocked;
}
