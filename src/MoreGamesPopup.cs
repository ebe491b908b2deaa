/*
 * Fills a grid with up to ten items, one for each package name in
 * InstalledAppsPlugin.PackagesToCheck. The items are created on the first enable when the list is
 * not empty, and are refreshed on each enable and on OnDataReady. An item click arrives as a
 * notification carrying the package name, and that app is opened. ClosePopup reopens the login
 * bonus popup when the popup came from bonus collection, and notifies OOCFlow while it is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using pririto.plugins;

public class MoreGamesPopup : MonoBehaviour
{
	[SerializeField] private UIGrid moreGamesGrid;
	[SerializeField] private GameObject moreGamesItemPrefab;
	private int moreGameSize = 10;

	private List<MoreGamesItem> itemsToGenerate;
	
	[HideInInspector] public bool showFromBonusCollect;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "MoreGamesItemClick");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	void OnEnable()
	{
		// With an empty package list no items are created or refreshed on enable.
		if (InstalledAppsPlugin.PackagesToCheck.Length <= 0)
		{	
			return;
		}

		if (itemsToGenerate == null)
		{
			CreateMoreGameItems();
		}

		RefreshItems();
	}

	void OnDataReady()
	{
		RefreshItems();
	}

	void CreateMoreGameItems()
	{
		itemsToGenerate = new List<MoreGamesItem>();
		for (int i = 0; i < moreGameSize; i++)
		{
			GameObject newItem = Instantiate(moreGamesItemPrefab) as GameObject;
			// Every index here is below 10, so names run from "MoreGamesItem00" to
			// "MoreGamesItem09".
			newItem.name = "MoreGamesItem" + (i < 10 ? "0" : string.Empty) + i.ToString();
			newItem.transform.parent = moreGamesGrid.transform;
			newItem.transform.localPosition = new Vector3(0f, 0f, -10f);
			newItem.transform.localScale = new Vector3(1f, 1f, 1f);
			// Asks the grid to lay out its children again once the new item is parented.
			moreGamesGrid.repositionNow = true;
			
			MoreGamesItem item = newItem.GetComponent<MoreGamesItem>();
			// Instances without a MoreGamesItem component stay in the grid but are not tracked or
			// refreshed.
			if (item != null)
			{
				itemsToGenerate.Add(item);
			}
		}
	}

	void MoreGamesItemClick(Notification n)
	{
		string packageName = (string)n.data["packageName"];
		InstalledAppsPlugin.OpenApp(packageName, "utm_source=networkbonus");
	}

	void RefreshItems()
	{
		// OnDataReady arriving before the items exist is ignored.
		if (itemsToGenerate == null)
		{
			return;
		}

		for (int i = 0; i < itemsToGenerate.Count; ++i)
		{
			itemsToGenerate[i].gameObject.SetActive(true);

			// With 6 packages, items 0 to 5 are filled and items 6 to 9 are hidden; packages
			// beyond the tenth get no item.
			if (i < InstalledAppsPlugin.PackagesToCheck.Length)
			{
				itemsToGenerate[i].SetParams(InstalledAppsPlugin.PackagesToCheck[i]);
			}
			else
			{
				itemsToGenerate[i].gameObject.SetActive(false);
			}
		}
	}

	void ClosePopup()
	{
		if (showFromBonusCollect)
		{
			// The flag is cleared first, so the login bonus popup reopens only once per showing.
			showFromBonusCollect = false;
			ConnectionlessPopupManager.EnableWindow<LoginBonusPopup>(0, true);
		}

		if (OOCFlow.Showing)
		{
			OOCFlow.OnMoreGamesClosed();
		}
	}
}
