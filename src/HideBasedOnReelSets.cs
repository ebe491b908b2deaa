/*
 * Shows or hides a target object depending on whether the current level's machine type is listed,
 * and for BlazingFactory also its factory mode. The check runs in Awake, Start or OnEnable, as
 * doWhen selects. It activates the target on one outcome and deactivates it on the other. After
 * hiding, it can ask a parent UITable or UIGrid to lay out again.
 */
using UnityEngine;

public class HideBasedOnReelSets : MonoBehaviour
{
    public enum DoWhen
    {
        Awake,
        Start,
        OnEnable
    }

	public DoWhen doWhen = DoWhen.Start;
	public SlotMachine.MachineType[] reelSets = {SlotMachine.MachineType.ReelsOne};

    /// <summary>
    /// Consulted only for BlazingFactory; when left empty, any factory mode matches.
    /// </summary>
    public BlazingFactorySlotMachine.FactoryMode[] factoryModes = { };

    [Tooltip("If this is checked objects will show instead of hide (if the reel matches one of the reelSets above), all else will be hidden")]
	public bool invertNormalLogic;

    [Tooltip("Call Reposition() function on parents (for UITable and UIGrid)")]
    public bool sendRepositionUpwards;

    public GameObject _target;

    /// <summary>
    /// Falls back to this object when unset and caches that choice in _target.
    /// </summary>
    GameObject target
    {
        get
        {
            if (_target == null)
            {
                _target = gameObject;
            }
            return _target;
        }
    }

    private void Awake()
    {
        if (doWhen == DoWhen.Awake) ApplyVisibility();
    }

    private void Start()
    {
        if (doWhen == DoWhen.Start) ApplyVisibility();
    }

    private void OnEnable()
    {
        if (doWhen == DoWhen.OnEnable) ApplyVisibility();
    }

    /// <summary>
    /// Unlike the single-set variant, this also activates the target when the test goes the other
    /// way, so running again on enable can restore it.
    /// </summary>
    void ApplyVisibility()
    {
        if (!invertNormalLogic)
        {
            if (MatchesCurrentReelSet())
            {
                NGUITools.SetActive(target, false);
                SendRepositionUpwards();
            }
            else
            {
                NGUITools.SetActive(target, true);
            }
        }
        else
        {
            if (!MatchesCurrentReelSet())
            {
                NGUITools.SetActive(target, false);
                SendRepositionUpwards();
            }
            else
            {
                NGUITools.SetActive(target, true);
            }
        }
    }

    /// <summary>
    /// Repositions both a parent table and a parent grid when found, so the gap left by the hidden
    /// target closes; it is called only after hiding.
    /// </summary>
    public void SendRepositionUpwards()
    {
        if (!sendRepositionUpwards) return;
        UITable found1 = NGUITools.FindInParents<UITable>(target);
        if (found1)
        {
            found1.Reposition();
        }

        UIGrid found2 = NGUITools.FindInParents<UIGrid>(target);
        if (found2)
        {
            found2.Reposition(false);
        }
    }
	
	private bool MatchesCurrentReelSet()
	{
        if (ContainsReelSet(LevelManager.CurrentLevel.machineType, LevelManager.CurrentLevel.factoryMode))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Checks if a reel set with machine type and Factory Mode (if applicable) is contained in this element
    /// </summary>
    /// <returns><c>true</c>, if reel set was containsed, <c>false</c> otherwise.</returns>
    /// <param name="machine">Machine.</param>
    /// <param name="fMode">F mode.</param>
    public bool ContainsReelSet(SlotMachine.MachineType machine, BlazingFactorySlotMachine.FactoryMode fMode)
    {
        // A BlazingFactory entry whose mode list lacks fMode does not return false; the loop goes
        // on. Example: with reelSets {BlazingFactory}, factoryModes {A} and fMode B the result is
        // false, while an empty factoryModes gives true.
        for (int i = 0; i < reelSets.Length; i++)
        {
            if (machine == reelSets[i])
            {
                if (machine == SlotMachine.MachineType.BlazingFactory)
                {
                    if (factoryModes.Length == 0) return true;
                    for(int ii = 0; ii < factoryModes.Length; ii++)
                    {
                        if (fMode == factoryModes[ii]) return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }
}
