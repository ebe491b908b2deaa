/*
 * Scales this transform into a reel-column shape. Width comes from the level's reelColumnBGWidth.
 * Height comes from symbol spacing times the row count, or from the reel background height, or
 * from a positive clip size on the parent panel. Start finds the parent clipping panel and a reel,
 * then stretches. If no reel is found and useWithoutReel is off, it logs an error and disables
 * itself instead.
 */
using UnityEngine;



public class StretchToReel : MonoBehaviour
{


    public enum Dimensions
    {
        Both,
        Horizontal,
        Vertical,
    }

    public Dimensions stretchToDimensions;
    public bool useReelColumnHeight;

    [Tooltip("Stretch all the way up and down to include the top and bottom symbols that are outside of the play area")]
    public bool includePeripherierySymbols;
    Reel targetReel;
    UIPanel clipPanel;

    public bool useWithoutReel;
    void Start()
    {
        // TheFruit machines always use the background height, whatever the inspector setting says.
        if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit)
        {
            useReelColumnHeight = true;
        }

        if (!clipPanel)
        {
            clipPanel = transform.GetComponentInParent<UIPanel>();

        }
        if (!targetReel)
        {
            //tries to find a reel to attach this to, if possible okay


            targetReel = transform.GetComponentInParent<Reel>();

        }

        if (!targetReel)
        {
            // As a fallback, a ReelFXType in the parents supplies a reelNumber, which is used as
            // an index into ReelsManager's reels.
            ReelFX.ReelFXType rft = GetComponentInParent<ReelFX.ReelFXType>();
            if (rft)
            {
                targetReel = MonoSingleton<ReelsManager>.Instance.reels[rft.reelNumber];
            }
        }


        // Stretch reads only level and engine data, so targetReel does nothing here except decide
        // whether stretching happens.
        if (useWithoutReel)
        {
            Stretch();
        }

        if (!targetReel && !useWithoutReel)
        {
            Debug.LogError("AnchorToReelPosition: " + NGUITools.GetHierarchy(gameObject) + " - Reel not found, needs to be a child of a Reel or targetReel must be set manually, through code.");
            enabled = false;
        }
        else
        {
            Stretch();
        }

    }

    void Stretch()
    {
        if (stretchToDimensions == Dimensions.Both)
        {
            float widthForStretch = LevelManager.CurrentLevel.reelColumnBGWidth;
            // The default height is spacing times rows. For example, a spacing of 100 with 3 rows
            // gives 300.
            float heightForStretch = LevelManager.CurrentLevel.symbolSpacing * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows;

            if (useReelColumnHeight)
            {
                heightForStretch = LevelManager.CurrentLevel.reelColumnBGHeight;
            }
            else
            {
                if (clipPanel != null)
                {
                    // A positive clipRange.z on the parent panel replaces the computed height.
                    // Zero or a negative value keeps it.
                    if (clipPanel.clipRange.z > 0f)
                    {
                        heightForStretch = clipPanel.clipRange.z;
                    }
                }
            }

            // The scale is used as the size, and z is always set to 1.
            transform.localScale = new Vector3(widthForStretch, heightForStretch, 1f);
        }



        if (stretchToDimensions == Dimensions.Vertical)
        {
            // Vertical mode keeps the current x scale and changes only the height.
            float widthForStretch = transform.localScale.x;
            float heightForStretch = LevelManager.CurrentLevel.symbolSpacing * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows;

            if (useReelColumnHeight)
            {
                heightForStretch = LevelManager.CurrentLevel.reelColumnBGHeight;
            }
            else
            {
                if (clipPanel != null)
                {
                    if (clipPanel.clipRange.z > 0f)
                    {
                        heightForStretch = clipPanel.clipRange.z;
                    }
                }
            }

            transform.localScale = new Vector3(widthForStretch, heightForStretch, 1f);
        }
    }

    /// <summary>
    /// Calling this before Start skips the parent search, since targetReel is already set. The
    /// index must be within ReelsManager's reels.
    /// </summary>
    public void SetTargetReel(int reelNumber)
    {
        targetReel = MonoSingleton<ReelsManager>.Instance.reels[reelNumber];
    }

}
