/*
 * Shows the Birthday Party choice buttons under a localized "choose one" heading. Clicking a
 * choice finds its index, hands it to the BirthdaySlotMachine's SelectFeatureSet and hides the
 * panel. The random-pick button only hides the panel. Show clears the previous choice before
 * reopening.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a list of choices for the Birthday Party feature.
/// </summary>
public class BirthdayPartyChoiceSelection : MonoBehaviour 
{
	public int chosenIndex = -1;
	public List<GameObject> choiceButtons;
	public UIButton randomPick;
	public EasyFontTextMesh chooseOneText;
	public EasyFontTextMesh glowChooseOneText;
	
	void Start () 
	{			
		// Both text meshes get the same localized string, with "CHOOSE ONE" as the fallback.
		glowChooseOneText.Text = chooseOneText.Text = Localization.Localize("choose_one", "CHOOSE ONE", false);
		for(int i = 0;i < choiceButtons.Count;i++)
		{
			UIEventListener.Get(choiceButtons[i].gameObject).onClick += onChoiceClicked;	
		}
		UIEventListener.Get(randomPick.gameObject).onClick += onRandomPickClicked;
	}
	
	public void Show()
	{
		// Resetting to -1 keeps a stale index from a previous round from being reused.
		chosenIndex = -1;
		NGUITools.SetActive( gameObject, true );
	}
	
	private void onChoiceClicked(GameObject sender)
	{		
		for(int i = 0;i < choiceButtons.Count;i++)
		{
			// If no button matches the sender, chosenIndex keeps its value, which is -1 after
			// Show.
			if(choiceButtons[i] == sender)
			{				
				chosenIndex = i;
			}
		}
		
		// The current machine must be a BirthdaySlotMachine; any other machine gives null here.
		BirthdaySlotMachine bsm = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as BirthdaySlotMachine;
		bsm.SelectFeatureSet( chosenIndex );
		NGUITools.SetActive( gameObject, false );				
	}
	
	private void onRandomPickClicked(GameObject sender)
	{						
		// Leaves chosenIndex at -1 and does not call SelectFeatureSet.
		NGUITools.SetActive( gameObject, false );		
	}
}
