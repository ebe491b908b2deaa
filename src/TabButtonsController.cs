/*
 * Lays out and switches a column of AdjustableButton tabs found under a grid. Awake gathers the
 * child buttons, including inactive ones, wires their clicks and sizes the column. OnCanvasChange
 * splits the canvas height among the active buttons. A click or a call to SelectTab highlights one
 * button, hides its notification, moves the pointer and raises onTabSelected. The index-based
 * setters ignore input when the array is null or the index is out of range.
 */
using UnityEngine;
using System;

/// <summary>
/// Awake also runs in the editor, so the layout is computed there too.
/// </summary>
[ExecuteInEditMode]
public class TabButtonsController : MonoBehaviour
{
    //Delegates
    public delegate void OnTabSelected(int index);
    public OnTabSelected onTabSelected;


    [SerializeField]
    GameObject Pointer;
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    Transform canvas;

    public bool adjustNow = false;
    float pointerYPos;

    public float padding = 2;
    public float maxCellHeight = 95;
    public float cellSeparation = -2;


    [HideInInspector]
    public AdjustableButton[] buttons;
    string btnSpriteName = "BrownButton";
    string selectedBtnSpriteName = "PurpleButton";

	// Use this for initialization
	void Awake ()
    {
        // Passing true includes inactive buttons, so indices stay fixed when SetActiveTab toggles
        // tabs.
        buttons = grid.GetComponentsInChildren<AdjustableButton>(true);
        for (int i = 0; i < buttons.Length; ++i) 
            UIEventListener.Get(buttons[i].gameObject).onClick += onClickTab;
        OnCanvasChange();
	}

    void onClickTab(GameObject sender)
    {
        for (int i = 0; i < buttons.Length; ++i)
        {
            // The matched tab gets the selected sprite and its notification object turned off;
            // every other tab gets the plain sprite and its notification object turned on.
            if (buttons[i].gameObject == sender)
            {
                pointerYPos = buttons[i].transform.position.y;
                Pointer.transform.position = new Vector3(Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
                buttons[i].spriteBackground.spriteName = selectedBtnSpriteName;
                buttons[i].ToggleNotificationObject(false);
                if (onTabSelected != null)
                    onTabSelected(i);
            }
            else
            {
                buttons[i].ToggleNotificationObject(true);
                buttons[i].spriteBackground.spriteName = btnSpriteName;
            }
        }
    }
    public void SelectTab(int index)
    {
        if(buttons == null)
            return;
        if(index < 0 || index >= buttons.Length)
            return;

        // Goes through the click path, so a selection made in code also raises onTabSelected.
        onClickTab(buttons[index].gameObject);

    }

    public void OnCanvasChange()
    {
        // Refresh grid
        int count = 0;
        for (int i = 0; i < buttons.Length; ++i)
            if (buttons[i].gameObject.activeSelf) 
                count++;

        // Example: a canvas y scale of 500, padding 2 and four active buttons give (500-4)/4 =
        // 124, which the next line caps to 95. With zero active buttons the divisor is 1.
        float height = (canvas.localScale.y - padding*2)/Math.Max(count, 1); // PRevent div by 0
        height = Math.Min(height, maxCellHeight);
        grid.cellHeight = height;
        // Places the first cell's centre. With height 95 and padding 2 the grid sits at y = -49.5.
        grid.transform.localPosition = new Vector3(0, -height*.5f - padding);

        // Refresh buttons
        for(int i = 0; i < buttons.Length; ++i)
        {
            // A negative cellSeparation makes each button taller than its cell, e.g. 95 - (-2) =
            // 97, so neighbours overlap. Inactive buttons are resized too.
            buttons[i].size.y = height - cellSeparation;
            buttons[i].OnSizeChange();
        }
        grid.Reposition(false);
    }

    public void UpdateBubbleIcon(int index, int count)
    { 
        if(buttons == null)
            return;
        if(index < 0 || index >= buttons.Length)
            return;

        buttons[index].notification = count;
    }
    public void UpdateCounterTabLabel(int index, string text)
    { 
        if(buttons == null)
            return;
        if(index < 0 || index >= buttons.Length)
            return;

        buttons[index].detail = text;
    }
    public void SetActiveTab(int index, bool state)
    { 
        if(buttons == null)
            return;
        if(index < 0 || index >= buttons.Length)
            return;

        // The layout is not recomputed here; call OnCanvasChange to share the height among the new
        // set of active buttons.
        NGUITools.SetActive(buttons[index].gameObject, state);
    }

    public AdjustableButton GetButton(int index){
        if(buttons == null){
            return null;
        }
        if(index < 0 || index >= buttons.Length){
            return null;
        }
        return buttons[index];
    }
}
