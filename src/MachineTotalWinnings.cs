/*
 * Shows a machine's lifetime winnings in a label on every update. A total still held in
 * PlayerPrefs under "totalWon_" plus the level name is read once, deleted, and added to the
 * player's machine totals. Otherwise the value comes from MachineTotals, and a machine with
 * neither shows 0. Any exception is logged and leaves the label unchanged.
 */
using UnityEngine;
using System;
using System.Globalization;

public class MachineTotalWinnings : MachineDisplay
{
	[SerializeField] UILabel totalWinnings;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if(totalWinnings)
		{
			try
			{
                LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
				string key = "totalWon_" + levelDef.levelName;
				decimal totalWon = new decimal(0);
				//this functionality will export previous PlayerPrefs total winnings to those stored on the server
				if (PlayerPrefs.HasKey(key))
				{
					// The float is printed as text and then parsed as a decimal, so the shown
					// total is the float's printed form: 1234.5f becomes 1234.5m.
					totalWon = decimal.Parse(PlayerPrefs.GetFloat(key).ToString(), NumberStyles.Any);
					// Once the key is gone, later updates take the MachineTotals branch.
					PlayerPrefs.DeleteKey(key);
					App.Player.Properties.AddWinningToMachine(levelDef.levelName, totalWon);
				}
				else if (App.Player.Properties.MachineTotals.ContainsKey(levelDef.levelName))
				{
					totalWon = App.Player.Properties.MachineTotals[levelDef.levelName];
				}

				totalWinnings.text = totalWon.ToString(Game.numberFormatInt);
			}
			catch(Exception ex)
			{
				Debug.LogError("MachineTotalWinnings::UpdateDisplay(" + condition + ")::" + ex.Message + "==" + ex.StackTrace);
			}
		}
	}
}
