/*
 * Starts the assigned clip through SoundManager at Start, with looping requested.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour 
{
	public AudioClip loopingMusicTrack;
	
	void Start()
	{
		SoundManager.Play(loopingMusicTrack, true);
	}
}
