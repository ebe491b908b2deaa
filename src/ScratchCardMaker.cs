/*
 * On Awake, if the store config enables scratch cards, loads the scratch card prefab named after
 * the current game and adds it under parent. It then hands the card the upsell window, registers
 * it with StoreViewUI and places it at zDepth.
 */
using UnityEngine;

public class ScratchCardMaker : MonoBehaviour
{
	public GameObject parent;
	public GameObject scratchCardUpsellWindow;
	public float zDepth = -1200f;

	void Awake()
	{
		this.CreateScratcher();
	}

	public void CreateScratcher()
	{
		if(App.StoreConfig.scratchCardEnabled == false)
		{
			return;
		}

		string filepath = "ScratchCardPrefab_" + App.Config.gamePathName;
		GameObject scratchCardPrefab = SlotsResources.Load<GameObject>(filepath, ".prefab", true);
		// If the prefab is missing, an error is logged and StoreViewUI keeps no scratch card.
		if(scratchCardPrefab == null)
		{
				Debug.LogError("No Scratcher for " + App.Config.gamePathName + " was found.");
				return;
		}
		ScratchCard scratchCard = NGUITools.AddChild(parent, scratchCardPrefab, false).GetComponent<ScratchCard>();
		scratchCard.scratcherUpsellWindow = scratchCardUpsellWindow;
		StoreViewUI.GetInstance().scratchCard = scratchCard;
		scratchCard.transform.localPosition = new Vector3(0, 0, zDepth);
	}		
}
