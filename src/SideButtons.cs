/*
 * Drives a vertical column of side tab buttons. Awake hides the tabs that need social features
 * when the social manager is unavailable, and hooks up the click on each button. A click or a call
 * to selectTab marks one button purple and the rest brown, slides the pointer to its row and
 * reports the index through onTabSelected. Separate arrays hold per-tab counter labels and
 * notification bubbles, which outside code updates by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class SideButtons : MonoBehaviour {

    /// <summary>
    /// Object-name fragments of buttons that stay visible when the social manager is unavailable.
    /// </summary>
    readonly List<string> ButtonsEnabledWithoutSocial = new List<string>() { "Profile" };

    public GameObject Pointer;
    public UISprite[] sideButtons = new UISprite[6];
    public UILabel[] SideButtonNumLabels = new UILabel[4];
    public GameObject[] NotifyBubbles = new  GameObject[5];
    public UILabel[] NotifyNumLabels = new UILabel[5];
    float pointerYPos;
    string brownBtnSpriteName = "BrownButton";
    string purpleBtnSpriteName = "PurpleButton";

    //Delegates
    public delegate void OnTabSelected(int index);
    public OnTabSelected onTabSelected;
	
    void Awake()
    {
		bool socialEnabled = FD.IsAvailable<SocialManager>();
        for (int i = 0; i < sideButtons.Length; ++i) {
			GameObject buttonBackground = sideButtons[i].gameObject;
			// With the single entry, a button is hidden only when social is unavailable and its
			// object name lacks "Profile": a button named "RankingButton" is hidden, while
			// "ProfileButton" stays.
			bool disableButtonWithoutSocial = socialEnabled ? false : ButtonsEnabledWithoutSocial.Any(buttonPrefix => !buttonBackground.name.Contains(buttonPrefix));
			if(disableButtonWithoutSocial)
				buttonBackground.transform.parent.gameObject.SetActive(false);
			UIEventListener.Get(buttonBackground).onClick += onClickTab;
		}
    }

    public void UpdateBubbleIcon(int index, int value)
    {
        if(NotifyBubbles == null || index >= NotifyBubbles.Length)
            return;

        if(NotifyNumLabels == null || index >= NotifyNumLabels.Length)
            return;
        
        if (NotifyBubbles[index]!=null)
        {
            // The bubble shows only for a positive value, but the label is still written when the
            // value is zero and the bubble is hidden.
            NGUITools.SetActive(NotifyBubbles[index], value > 0);
            if (NotifyNumLabels[index]!=null)
            {
                NotifyNumLabels[index].text = value.ToString();
            } 
        }
    }
	public void UpdateCounterTabLabel(int index, string text)
    {	
		if(SideButtonNumLabels == null || index >= SideButtonNumLabels.Length)
            return;

        if (SideButtonNumLabels[index] != null)
        {
			SideButtonNumLabels[index].text = text;
		}
	}
    public void selectTab(int index)
    {
        for (int i = 0; i < sideButtons.Length; ++i)
        {
            if (i == index)
            {
                // The pointer takes the parent's world y and keeps its own x and z.
                pointerYPos = sideButtons[i].transform.parent.position.y;
                Pointer.transform.position = new Vector3(Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
                sideButtons[i].spriteName = purpleBtnSpriteName;
                if (onTabSelected != null)
                {
                    onTabSelected(i);
                }
            }
            else
            {
                sideButtons[i].spriteName = brownBtnSpriteName;
            }
        }
    }
    void onClickTab(GameObject sender)
    {
        for (int i = 0; i < sideButtons.Length; ++i) { 

            // Same effect as selectTab, but the tab is found by matching the clicked object
            // instead of by index. A sender that matches no button leaves every button brown and
            // fires no callback.
            if (sideButtons[i].gameObject == sender)
            {
                pointerYPos = sideButtons[i].transform.parent.position.y;
                Pointer.transform.position = new Vector3(Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
                sideButtons[i].spriteName = purpleBtnSpriteName;

                if (onTabSelected != null)
                {
                    onTabSelected(i);
                }
            }
            else
            {
                sideButtons[i].spriteName = brownBtnSpriteName;
            }
        }
    }
}
