// Places its transform for the screen layout and the machine (reel set) being played, with a second
// placement for the full-screen reels view; TweenAllToNormal moves every such transform between the
// normal and full-screen placements.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISavedLayoutTransformBasedOnReelSet : UISavedLayout
{
	[Serializable]
	public class ReelSetLayout
	{
		// The machines this placement is for; empty means every machine.
		public SlotMachine.MachineType[] reelSets = new SlotMachine.MachineType[0];
		public TransformSetting landscape = new TransformSetting();
		public TransformSetting portrait = new TransformSetting();
		public TransformSetting fullScreenLandscape = new TransformSetting();
		public TransformSetting fullScreenPortrait = new TransformSetting();
	}

	/// <summary>
	/// Every enabled instance, added in OnEnable and removed in OnDisable, so TweenAllToNormal
	/// reaches only placements that are on show.
	/// </summary>
	private static readonly List<UISavedLayoutTransformBasedOnReelSet> active = new List<UISavedLayoutTransformBasedOnReelSet>();

	public ReelSetLayout[] layouts = new ReelSetLayout[0];

	/// <summary>
	/// Moves each enabled instance to its placement for the current layout: the full-screen one
	/// when fullScreen is set, the normal one otherwise.
	/// </summary>
	public static void TweenAllToNormal(bool fullScreen, float duration, UITweener.Method method)
	{
		// Loops over a copy, so an instance enabled or disabled meanwhile cannot break the
		// enumeration.
		foreach (UISavedLayoutTransformBasedOnReelSet placed in active.ToArray())
		{
			placed.TweenTo(placed.Target(UISavedLayoutsManager.currentLayoutType, fullScreen), duration, method);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (!active.Contains(this))
		{
			active.Add(this);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		active.Remove(this);
	}

	protected override void Reposition(UISavedLayoutType layout)
	{
		TransformSetting setting = Target(layout, FullScreenManager.isFullScreenView);
		// A null target (no matching entry) leaves the transform where it is.
		if (setting == null)
		{
			return;
		}
		transform.localPosition = setting.position;
		transform.localRotation = Quaternion.Euler(setting.rotation);
		transform.localScale = setting.scale;
	}

	/// <summary>
	/// An entry listing the running machine's type wins at once; otherwise the first entry with no
	/// types is the fallback. With entries A {} and B {X}, a machine of type X gets B and any other
	/// gets A; with no empty entry and no match the result is null.
	/// </summary>
	private TransformSetting Target(UISavedLayoutType layout, bool fullScreen)
	{
		ReelSetLayout chosen = null;
		SlotMachine machine = SlotsEngine.Instance != null ? SlotsEngine.Instance.machine : null;
		foreach (ReelSetLayout entry in layouts)
		{
			if (entry.reelSets.Length == 0 && chosen == null)
			{
				chosen = entry;
			}
			else if (machine != null && Array.IndexOf(entry.reelSets, machine.type) >= 0)
			{
				chosen = entry;
				break;
			}
		}
		if (chosen == null)
		{
			return null;
		}
		// Any layout other than Portrait uses the landscape placements.
		if (layout == UISavedLayoutType.Portrait)
		{
			return fullScreen ? chosen.fullScreenPortrait : chosen.portrait;
		}
		return fullScreen ? chosen.fullScreenLandscape : chosen.landscape;
	}

	private void TweenTo(TransformSetting setting, float duration, UITweener.Method method)
	{
		if (setting == null)
		{
			return;
		}
		// Position and scale tween over the duration; rotation is set at once.
		TweenPosition.Begin(gameObject, duration, setting.position).method = method;
		TweenScale.Begin(gameObject, duration, setting.scale).method = method;
		transform.localRotation = Quaternion.Euler(setting.rotation);
	}
}
