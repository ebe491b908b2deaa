/*
 * Turns a bet-prompt button into a bet choice: Start maps the object's name to a slot index from 0
 * to 4, and a click asks the root's BetPromptUIHandler to destroy the bet panel clone. 0.2 s later
 * it passes that index to the root's BetPrompt.SetBet.
 */
using UnityEngine;

public class BetBtnEvent : MonoBehaviour
{
    public GameObject RootObject;

    /// <summary>
    /// Stays 0 when the object's name matches none of the five names.
    /// </summary>
    private int ButtonIndex;

    // Use this for initialization
    void Start()
    {
        if (this.gameObject.name == "bgOne")
        {
            this.ButtonIndex = 0;
        }

        if (this.gameObject.name == "bgTwo")
        {
            this.ButtonIndex = 1;
        }

        if (this.gameObject.name == "bgThree")
        {
            this.ButtonIndex = 2;
        }

        if (this.gameObject.name == "bgFour")
        {
            this.ButtonIndex = 3;
        }

        if (this.gameObject.name == "maxBetBg")
        {
            this.ButtonIndex = 4;
        }
    }

    void OnClick()
    {
        if (RootObject)
        {
            this.RootObject.GetComponent<BetPromptUIHandler>().DestroyBetPanelClone();  
            // The bet is applied 0.2 s after the panel teardown is requested; RootObject must
            // carry both BetPromptUIHandler and BetPrompt.
            Invoke("SetBetAmt", 0.2f);
        }
    }

    void SetBetAmt()
    {
        RootObject.GetComponent<BetPrompt>().SetBet(this.ButtonIndex); 
    }
}
