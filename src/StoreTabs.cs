/*
 * Builds one tab button and one contents panel for each configured purchase type that is not in
 * hideInStore, using the radio or horizontal prefabs and grid according to useRadio, and starts
 * the first shown tab active. Tab clicks go through onTabButtonClicked into a coroutine that
 * activates the clicked tab at the end of the frame, deactivates the others, records its position
 * in lastTabIndex and shows the credit partner objects only for the credits tab. Refresh and
 * special-mode calls find the contents components under tabContentsRoot, including inactive ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controls tab buttons and tab contents
/// </summary>
public class StoreTabs : MonoBehaviour
{
	public StoreTabButton tabButtonPrefab;
	public StoreTabButton tabButtonPrefab_horizontal;
	public StoreTabContents tabContentsPrefab;
	
	public StoreTabContentsRadio tabContentsRadioPrefab;
	[SerializeField]
	public List<Consumable> hideInStore;
	
	public UIGrid tabButtonsGrid;
	public UIGrid tabButtonsGrid_horizontal;
	public Transform tabContentsRoot;
	
	/// <summary>
	/// Chooses prefabs and grid at build time and also which contents component type the refresh
	/// and special-mode methods look for, so it has to match the tabs that were built.
	/// </summary>
	public bool useRadio = true;
	
	private StoreTabButton[] tabButtons;
	
	[SerializeField]
	private GameObject[] creditTabActivePartners;
	
	private Consumable currentTabConsumableType;
	
	/// <summary>
	/// Index into the compacted tabButtons array, also used by UpdateForSpecialMode to pick the
	/// matching contents panel.
	/// </summary>
	private int lastTabIndex;
	
	void Start()
	{
		foreach (Transform t in tabContentsRoot)
			Destroy(t.gameObject);
		
		// Only the grid that will be filled is emptied; the other keeps any children it already
		// has.
		if (this.useRadio)
			foreach (Transform t in tabButtonsGrid.transform)
				Destroy(t.gameObject);
		else
			foreach (Transform t in tabButtonsGrid_horizontal.transform)
				Destroy(t.gameObject);
		
		CreateTabs(App.Configuration.storeConfig.availablePurchases);
	}
	
	private void CreateTabs(Consumable[] data)
	{
		// The array holds one slot per configured type, including hidden ones; the null slots of
		// hidden types are removed once all tabs are built.
		tabButtons = new StoreTabButton[data.Length];
		bool activeTabSet = false;
		for (int i = 0; i < data.Length; i++)
		{
			Consumable type = data[i];
			
			// If the current store is set to hide this set of index
			// Do not set up anything and skip to next iteration.
			//
			if (hideInStore.Contains(type))
				continue;

			GameObject tabButtonsPrefabToUse = (useRadio)? tabButtonPrefab.gameObject : tabButtonPrefab_horizontal.gameObject;
			GameObject tabButtonsGridToUse = (useRadio)? tabButtonsGrid.gameObject : tabButtonsGrid_horizontal.gameObject;
			
			GameObject tabButtonObject = NGUITools.AddChild(tabButtonsGridToUse, tabButtonsPrefabToUse);
			GameObject tabContentsObject = null;
			
			if (this.useRadio)
				tabContentsObject = NGUITools.AddChild(tabContentsRoot.gameObject, tabContentsRadioPrefab.gameObject);
			else
				tabContentsObject = NGUITools.AddChild(tabContentsRoot.gameObject, tabContentsPrefab.gameObject);
			
			tabButtons[i] = tabButtonObject.GetComponent<StoreTabButton>();
			// The name uses the configured index i, so hidden types leave gaps in the numbering,
			// e.g. "0 - ...", "2 - ...".
			tabButtons[i].name = i.ToString() + " - " + data[i];
			tabButtons[i].SetSprite(type);
			tabButtons[i].SetTabContents(tabContentsObject.transform);
			
			// Every button routes its click through onTabButtonClicked, the same path that
			// SwitchToTab uses.
			UIEventListener.Get(tabButtons[i].gameObject).onClick += onTabButtonClicked;
			
			if (this.useRadio)
			{
				StoreTabContentsRadio t = tabContentsObject.GetComponent<StoreTabContentsRadio>();
				t.Setup(type);
			}
			else
			{
				StoreTabContents t = tabContentsObject.GetComponent<StoreTabContents>();
				t.Setup(type);
			}
			
			// Only the first shown tab starts active.
			if (!activeTabSet) 
			{
				activeTabSet = true;
				tabButtons[i].ActivateTab(true);
			}
			else
			{
				NGUITools.SetActive(tabContentsObject.gameObject, false);
			}
		}
		
		// Removes the null slots so indices become compact. Example: types [a, b hidden, c] give
		// [A, null, C], then [A, C], and clicking C records lastTabIndex 1.
		tabButtons = System.Array.FindAll(tabButtons, b => b != null);
		
		if (this.useRadio)
			tabButtonsGrid.Reposition(false);
		else
			tabButtonsGrid_horizontal.Reposition(false);
	}
	
	/// <summary>
	/// The requested type is recorded even when no tab matches; then nothing switches.
	/// </summary>
	public void SwitchToTab(Consumable selection)
	{
		currentTabConsumableType = selection;
		
		if (tabButtons == null || tabButtons.Length < 0) return;
		
		// Every button whose currency matches gets a click, each starting its own end-of-frame
		// switch.
		foreach (StoreTabButton t in tabButtons)
			if (t.tabCurrency == selection)
				onTabButtonClicked(t.gameObject);
	}
	
	private void onTabButtonClicked(GameObject sender)
	{
		StartCoroutine(switchToTab(sender));
	}
	
	private IEnumerator switchToTab(GameObject sender)
	{
		// The activation runs after the current frame has finished rendering, not at the moment of
		// the click.
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < tabButtons.Length; i++)
		{
			if (sender == tabButtons[i].gameObject)
			{
				lastTabIndex = i;
				tabButtons[i].ActivateTab(true);
			}
			else
			{
				tabButtons[i].ActivateTab(false);
			}
		}
		
		StoreTabButton senderTab = sender.GetComponent<StoreTabButton>();
		
		if (null != senderTab)
		{
			// Partner objects show only while the credits tab is active.
			for (int i = 0; i < creditTabActivePartners.Length; i++)
			{
				if (senderTab.tabCurrency == Consumable.credits)
				{
					NGUITools.SetActive(creditTabActivePartners[i].gameObject, true);
				}
				else
				{
					NGUITools.SetActive(creditTabActivePartners[i].gameObject, false);
				}
			}
		}
	}
	
	private void PickRandomTab()
	{
		int randomIndex = UnityEngine.Random.Range(0, tabButtons.Length);
		tabButtons[randomIndex].gameObject.SendMessage("OnClick");
	}
	
	/// <summary>
	/// Calls Refresh on each tab contents, causing it to update information based on
	/// the current state of the customer.
	/// </summary>
	public void RefreshTabContents()
	{
		if (useRadio)
		{
			StoreTabContentsRadio[] contents = tabContentsRoot.GetComponentsInChildren<StoreTabContentsRadio>(true);
			
			foreach (StoreTabContentsRadio t in contents)
				t.Refresh();
		}
		else
		{
			StoreTabContents[] contents = tabContentsRoot.GetComponentsInChildren<StoreTabContents>(true);
			
			foreach (StoreTabContents t in contents)
				t.Refresh();
		}
	}
	
	public void UpdateForSpecialMode(string mode)
	{
		if (mode == "multiplier" && this.useRadio)
		{
			StoreTabContentsRadio[] contents = tabContentsRoot.GetComponentsInChildren<StoreTabContentsRadio>(true);

			// Contents are created under tabContentsRoot in the same order as tabButtons, so
			// lastTabIndex picks the last clicked tab's panel. The button is counted from the far
			// end: with numButtonsToMake 5 and priceIndex 1 this gives 3.
			int button = contents[lastTabIndex].numButtonsToMake - 1 - MultiplierWheelWindow.priceIndex;
			contents[lastTabIndex].TagAsMultiplierUnlock(button);
		}
	}
	
	/// <summary>
	/// Always looks for radio contents, whatever useRadio is set to.
	/// </summary>
	public void ClearSpecialMode()
	{
		StoreTabContentsRadio[] contents = tabContentsRoot.GetComponentsInChildren<StoreTabContentsRadio>(true);
		
		foreach (StoreTabContentsRadio t in contents)
			t.ClearSpecialMode();
	}
}
