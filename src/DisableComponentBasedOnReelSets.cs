/*
 * At Start only, disables a chosen component when the current level's machine type is in reelSets,
 * or, with invertNormalLogic set, when it is not. It can then reposition the nearest parent
 * UITable and UIGrid.
 */
using UnityEngine;

public class DisableComponentBasedOnReelSets : MonoBehaviour
{
	[SerializeField]
	private MonoBehaviour componentToDisable;

	public SlotMachine.MachineType[] reelSets = new SlotMachine.MachineType[] { SlotMachine.MachineType.ReelsOne };
	[Tooltip("If this is checked objects will show instead of hide (if the reel matches one of the reelSets above), all else will be hidden")]
	public bool invertNormalLogic = false;
	[Tooltip("Call Reposition() function on parents (for UITable and UIGrid)")]
	public bool sendRepositionUpwards = false;

	private void Start ()
	{
		// if reelSet is found, hide self
		if (!invertNormalLogic)
		{
			if (MatchesCurrentReelSet ())
			{
				componentToDisable.enabled = false;

				if (sendRepositionUpwards)
				{
					UITable uiTable = NGUITools.FindInParents<UITable>(gameObject);
					if (uiTable)
						uiTable.Reposition();
					UIGrid uiGrid = NGUITools.FindInParents<UIGrid>(gameObject);
					if (uiGrid)
						uiGrid.Reposition(false);
				}
			}
		}
		else
		{
			// With the default reelSets of ReelsOne and a ReelsOne level, normal mode disables the
			// component and inverted mode keeps it enabled.
			if (!MatchesCurrentReelSet ())
			{
				componentToDisable.enabled = false;

				if (sendRepositionUpwards)
				{
					UITable uiTable = NGUITools.FindInParents<UITable>(gameObject);
					if (uiTable)
						uiTable.Reposition();
					UIGrid uiGrid = NGUITools.FindInParents<UIGrid>(gameObject);
					if (uiGrid)
						uiGrid.Reposition(false);
				}
			}
		}
	}

	private bool MatchesCurrentReelSet ()
	{
		// An empty reelSets never matches, so normal mode never disables the component and
		// inverted mode always does.
		for (int i=0; i < reelSets.Length; i++)
		{
			if (LevelManager.CurrentLevel.machineType == reelSets[i])
			{
				return true;
			}
		}
		
		return false;
	}
}
