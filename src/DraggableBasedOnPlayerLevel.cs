/*
 * On a layout change, freezes dragging of the panel on this object while the player is under a
 * level threshold, and can also move and scale the panel to preset values for landscape or
 * portrait.
 */
using UnityEngine;

public class DraggableBasedOnPlayerLevel : MonoBehaviour
{
    public int disableIfBelowLevel = 2;
    public bool setPosition = false;
    public Vector3 positionPortrait = new Vector3();
    public Vector3 positionLandscape = new Vector3();

    public Vector3 scalePortrait = new Vector3(1, 1, 1);
    public Vector3 scaleLandscape = new Vector3(1, 1, 1);

    private void OnLayoutChanged()
    {
        // Zeroing the drag scale turns every drag into no movement; nothing here sets it back once
        // the player reaches the level.
        if (App.Player.level < disableIfBelowLevel)
            gameObject.GetComponent<UIDraggablePanel>().scale = Vector3.zero;

        if (App.Player.level < disableIfBelowLevel && setPosition)
        {
            reposition();
        }
    }

    private void reposition()
    {
        // Layout types other than these two leave the transform as it is.
        if (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Landscape)
        {
            transform.localPosition = positionLandscape;
            transform.localScale = scaleLandscape;
        }
        else if (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)
        {
            transform.localPosition = positionPortrait;
            transform.localScale = scalePortrait;
        }
    }
}
