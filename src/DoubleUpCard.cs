/*
 * Drives one card of the double-up game. PlayFlipAnimation schedules a flip half a second later
 * that waits one frame, tells the DoubleUpManager to remove its first card and plays the flip
 * animation. Once the clip length has passed, it swaps the perspective card for the tilted one and
 * marks the manager ready for input. changeCardSuit stores the suit and sets the matching sprites
 * on the suit icons and the card front.
 */
using UnityEngine;

public class DoubleUpCard : MonoBehaviour
{
	[HideInInspector]
	public int cardSuit;
	public GameObject perspectiveCard;
	public GameObject tiltedCard;
	public Animation anim;
	public LagPosition lagPos;
	public UISprite cardFront;
	[HideInInspector]
	public DoubleUpManager doubleUpManager;
	
	public UISprite [] suits; 
	public UISprite cardBG;
	
	/// <summary>
	/// Plays the flip animation.
	/// </summary>
	public void PlayFlipAnimation()
	{
		// Cancels every pending Invoke on this component, including a ToggleCardTypes left over
		// from an earlier flip.
		CancelInvoke();
		Invoke ("yieldPlayFlipAnimation", 0.5f);
	}

    private void yieldPlayFlipAnimation()
    {
        lagPos.enabled = true;
        StopCoroutine(WaitTillEndOfFrame());
        // The coroutine only starts on an active object; otherwise the manager is not told and
        // input is not re-enabled.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitTillEndOfFrame());
        }
    }
	
	/// <summary>
	/// Waits till end of frame.
	/// </summary>
	/// <returns>The till end of frame.</returns>
	System.Collections.IEnumerator WaitTillEndOfFrame()
	{
		yield return 0;
        doubleUpManager.removeCardFirst();
		anim.Play();
		Invoke("ToggleCardTypes", anim.clip.length);
	}
	
	/// <summary>
	/// Toggles the card types.
	/// </summary>
	public void ToggleCardTypes()
	{
        doubleUpManager.isReadyForInput = true;   
		NGUITools.SetActive(perspectiveCard,false);
		NGUITools.SetActive(tiltedCard,true);
	}
	
	/// <summary>
	/// Changes the card suit.
	/// </summary>
	/// <param name="suit">Suit.</param>
	public void changeCardSuit(int suit, bool convert = true)
	{
        if (convert)
        {
            // With convert the index becomes a bit flag, e.g. 2 becomes 4; otherwise the value is
            // taken as a flag already. A value matching no CardSuits member leaves every sprite
            // unchanged.
            cardSuit = 1 << suit;
        }
        else
        {
            cardSuit = suit;
        }
        for (int i =0; i < suits.Length; i++)
        {
            if (cardSuit == (int)CardSuits.SPADE)
            {
                suits[i].spriteName = "doubleUp_card_spade";
            }
            else if (cardSuit == (int)CardSuits.HEART)
            {
                suits[i].spriteName = "doubleUp_card_heart";
            }
            else if (cardSuit == (int)CardSuits.CLOVER)
            {
                suits[i].spriteName = "doubleUp_card_club";
            }
            else if (cardSuit == (int)CardSuits.DIAMOND)
            {
                suits[i].spriteName = "doubleUp_card_diamond";
            }
        }
		if(cardSuit == (int)CardSuits.SPADE)
		{
		    cardFront.spriteName = "cardSpade_persp";
		}
		else if(cardSuit == (int)CardSuits.HEART)
		{
		    cardFront.spriteName = "cardHeart_persp";
		}
		else if(cardSuit == (int)CardSuits.CLOVER)
		{
		    cardFront.spriteName = "cardClub_persp";
		}
		else if(cardSuit == (int)CardSuits.DIAMOND)
		{
		    cardFront.spriteName = "cardDiamond_persp";
		}
	}
}
