using UnityEngine;

/// <summary>
/// Simple MachineDisplayStateChangeSpecific script that plays a UITweener.
/// </summary>
public class MachineTweenPlayer : MachineDisplayStateChangeSpecific
{
	[SerializeField] UITweener tween;
	[SerializeField] bool resetBeforePlay = true;

	/// <summary>
	/// Requires tween to be assigned; resetting makes each state change replay from the start.
	/// </summary>
	public override void Execute (MachineStatePayload machineInfo)
	{
		if (resetBeforePlay)
		{
			tween.Reset();
		}
		tween.Play(true);
	}
}
