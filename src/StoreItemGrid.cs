/*
 * When no buttons were assigned, fills the attached UIGrid with at most five store item buttons
 * instantiated from buttonPrefab, then asks the grid to lay them out.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class StoreItemGrid : MonoBehaviour
{
	public StoreItemButton buttonPrefab;
	public StoreItemButton[] buttons;
	UIGrid grid;
	
	void Awake()
	{
		grid = GetComponent<UIGrid>();
	}
	
	void Start()
	{
		if(buttons.Length == 0)
		{
			PopulateGrid(new string[] {"slots_credits1", "slots_credits2", "slots_credits3", "slots_credits4", "slots_credits5"}, "credits");
		}
	}
	
	void PopulateGrid(string[] data, string itemType)
	{
		Debug.LogError("Every day I'm populatin'");
		
		int maxSlots = 5;
		for(int i = 0; i < data.Length; i++)
		{
			if(i >= maxSlots)
			{
				break;
			}
			
			GameObject newItemGo = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			StoreItemButton button = newItemGo.GetComponent<StoreItemButton>();
		}
		
		// This sets NGUI's flag instead of calling Reposition, so the grid lays out the new
		// children during its own update.
		grid.repositionNow = true;
	}

}
