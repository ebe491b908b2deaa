// The stages of the legacy menu: each stage starts at a player level and has its own look. Shows the
// stage of the player's level and marks the menu items opened up to it.
using UnityEngine;

public class StageHandler : MonoBehaviour
{
	public static StageHandler Instance { get; private set; }

	// The player level at which each stage starts, lowest first.
	public int[] stageStartLevels = { 1, 10, 25, 50 };
	// What each stage shows; one entry per stage.
	public GameObject[] stageRoots = new GameObject[0];
	// Menu items, each opening at the level of the same index in itemLevels.
	public GameObject[] menuItems = new GameObject[0];
	public int[] itemLevels = new int[0];

	private MenuGrid menuGrid;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void InitializeMenu()
	{
		menuGrid = FindObjectOfType<MenuGrid>();
		if (menuGrid != null)
		{
			menuGrid.repositionNow = true;
		}
	}

	public int GetStageIndexFromLevel(int level)
	{
		int stage = 0;
		for (int i = 0; i < stageStartLevels.Length; i++)
		{
			if (level >= stageStartLevels[i])
			{
				stage = i;
			}
		}
		return stage;
	}

	public void ShowStage(int stage)
	{
		for (int i = 0; i < stageRoots.Length; i++)
		{
			NGUITools.SetActive(stageRoots[i], i == stage);
		}
	}

	// Shows the items open at the player's level; with previous, those of the level before (so a
	// level-up can then reveal the new ones).
	public void UpdateMenuItems(bool previous)
	{
		int level = App.Player != null ? App.Player.level : 1;
		if (previous)
		{
			level--;
		}
		for (int i = 0; i < menuItems.Length; i++)
		{
			int opensAt = i < itemLevels.Length ? itemLevels[i] : 0;
			NGUITools.SetActive(menuItems[i], level >= opensAt);
		}
		if (menuGrid != null)
		{
			menuGrid.repositionNow = true;
		}
	}
}
