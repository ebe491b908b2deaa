/*
 * Plays the assigned clip through SoundManager on each state change, and does nothing when no clip
 * is set.
 */
using UnityEngine;

public class MachinePlaySound : MachineDisplayStateChangeSpecific
{
	[SerializeField] AudioClip clip;

	public override void Execute(MachineStatePayload machineInfo)
	{
		if(clip != null)
			SoundManager.PlayCappedSFX(clip, "UI");
	}
}
