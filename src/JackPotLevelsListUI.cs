/*
 * Builds a scrollable list with one JackpotLevelItem per entry in Game.jackpotLevels and keeps it
 * in step with the player's progress. Items are refreshed on level-up and on stats updates, and
 * UpdateLogic refreshes their amount labels with framesToSkip set to 30. After each item refresh
 * the list recenters on the current level. Opening the info panel also recenters, and any spin or
 * auto spin closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JackPotLevelsListUI : FrameSkipper
{
	public UIGrid grid;

	public GameObject potLevelItem;

	public UICenterOnTarget centerOnTargetComp;

	public GameObject infoPanel;

	public GameObject downArrow;

	public JackPotLevelsUIController levelJackpot;

	private bool listIsOpen;

	private List<JackpotLevelItem> items = new List<JackpotLevelItem>();

	protected override void UpdateLogic()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			this.items[i].ValueLabelUpdate(i);
		}
	}

	private void Awake()
	{
		this.framesToSkip = 30;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnAutoSpinStart");
		// Items are created from the highest index down and named with that index padded to two
		// digits, e.g. 3 gives the suffix "_03". refreshItems and UpdateLogic still fill items[i]
		// with level i.
		for (int i = Game.jackpotLevels.Count - 1; i >= 0; i--)
		{
			GameObject gameObject = NGUITools.AddChild(this.grid.gameObject, this.potLevelItem);
			gameObject.name = gameObject.name + "_" + i.ToString("#0").PadLeft(2, '0');
			this.items.Add(gameObject.GetComponent<JackpotLevelItem>());
		}
		this.refreshItems();
	}

	private void OnEnable()
	{
		this.refreshItems();
		this.levelJackpot.refreshUI(-1);
	}

	private IEnumerator WaitThenCenterOnCurrentPot()
	{
		// Waits 0.1 s before centring. The index is Game.CurrentJackpotLevelIndex, so it must lie
		// within the item list.
		yield return new WaitForSeconds(0.1f);
		this.centerOnTargetComp.RecenterOnGameObject(this.items[Game.CurrentJackpotLevelIndex].gameObject);
		yield break;
	}

	/// <summary>
	/// Skipped while the list is inactive, and OnEnable then refreshes both the items and the pot
	/// graphic.
	/// </summary>
	private void OnLevelUp()
	{
		if (base.gameObject.activeInHierarchy)
		{
			this.refreshItems();
			this.levelJackpot.refreshUI(-1);
		}
	}

	private void UpdatePlayerStats()
	{
		if (base.gameObject.activeInHierarchy)
		{
			this.refreshItems();
			this.levelJackpot.refreshUI(-1);
		}
	}

	private void refreshItems()
	{
		for (int i = Game.jackpotLevels.Count - 1; i >= 0; i--)
		{
			this.items[i].PotUpdate(i);
		}
		base.StartCoroutine(this.WaitThenCenterOnCurrentPot());
	}

	public void ToggleInfoPanel()
	{
		if (this.listIsOpen)
		{
			this.CloseInfoPanel();
		}
		else
		{
			this.OpenInfoPanel();
		}
	}

	public void CloseInfoPanel()
	{
		this.listIsOpen = false;
		this.infoPanel.SetActive(false);
		this.downArrow.SetActive(true);
	}

	public void OpenInfoPanel()
	{
		this.listIsOpen = true;
		this.infoPanel.SetActive(true);
		this.downArrow.SetActive(false);
		base.StartCoroutine(this.WaitThenCenterOnCurrentPot());
	}

	private void OnSpinStarted()
	{
		this.CloseInfoPanel();
	}

	private void OnAutoSpinStart()
	{
		this.CloseInfoPanel();
	}
}
