/*
 * A button that steps through the machine's symbols, sorted, one per click, and shows the current
 * symbol in its child label. After each click it sends OnPopupChanged to the receiver given to
 * Setup. A symbol set before Start has filled the list is cached and applied in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetPopupListChoicesToAvailableSymbols : MonoBehaviour 
{
	List<string> allSymbols = new List<string>();
	GameObject eventReceiver;
	string functionName;
	int selection;
	UILabel label;
	string cachedSymbolToSet;
	
	// Use this for initialization
	void Start ()
	{
		label = GetComponentInChildren<UILabel>();
		
		allSymbols.AddRange(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.allSymbols);
		allSymbols.Sort();
		
		if(cachedSymbolToSet != null)
		{
			SetSymbol(cachedSymbolToSet);
		}
		else
			UpdateLabel();
	}

	public string GetSymbol()
	{
		if(allSymbols.Count == 0)
			return "07";
		
		return allSymbols[selection];
	}
	
	public void SetSymbol(string symbolToSet)
	{
		if(allSymbols.Count == 0)
		{
			cachedSymbolToSet = symbolToSet;
			return;
		}
		
		// An unknown symbol maps to index 0, the first sorted symbol.
		selection = Mathf.Max(allSymbols.IndexOf(symbolToSet), 0);
		UpdateLabel();
	}
	public void UpdateLabel()
	{
		if(label != null)
			label.text = GetSymbol();
	}
	public void OnClick()
	{
		// Wraps around, so with 10 symbols, index 9 goes to 0.
		selection = (selection + 1) % allSymbols.Count;
		UpdateLabel();
		
		eventReceiver.SendMessage(functionName);
	}
	
	public void Setup(GameObject parent)
	{
		eventReceiver = parent;
		functionName = "OnPopupChanged";
	}
}
