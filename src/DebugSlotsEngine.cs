/*
 * Gives a live readout of the slots engine. Each frame it rewrites rows for the last reel symbols,
 * the spin, line and bet selections, the prices, the engine state flags and the current overlay
 * names, plus the locked free-spin stars on five-star machines. Because Unity calls these Start
 * and Update instead of the base panel's, the table is repositioned here every frame.
 */
using UnityEngine;

public class DebugSlotsEngine : DebugInfoPanel
{
	private SlotsEngine slotsEngine;
	private int slotsEnginesCount;
	private FiveStarSlotMachine fiveStarSlotMachine;

	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		slotsEngine = SlotsEngine.Instance;
		// Counts every SlotsEngine in the scene; if there is more than one, a red error row is
		// added once.
		slotsEnginesCount = FindObjectsOfType<SlotsEngine>().Length;
		if (slotsEnginesCount > 1)
			AddInfo("ERROR","[ff2222]" + slotsEnginesCount + " SlotsEngine(s) found.[-]",true);

		// The cast is cached once here, and Update reads it only when the machine type is
		// five-star.
		if (slotsEngine.machine.type == SlotMachine.MachineType.FiveStar)
		{
			fiveStarSlotMachine = slotsEngine.machine as FiveStarSlotMachine;
		}
	}
	
	private void Update ()
	{


		UpdateInfo("lastResults: ", LastSlotResults(),false);


		UpdateInfo("spinType: ", slotsEngine.machine.spinType.ToString(),true);
		UpdateInfo("NextToken: ", slotsEngine.machine.NextToken().ToString() + "\n", true);
		UpdateInfo("lineLevelSelection: ", slotsEngine.machine.lineLevelSelection.ToString(),true);
		UpdateInfo("betLevelSelection: ", SlotsEngine.betLevelSelection.ToString(),true);
		UpdateInfo("currentPlayPrice: ", slotsEngine.machine.currentPlayPrice.ToString()+ "\n",true);
		UpdateInfo("machine.type: ", slotsEngine.machine.type.ToString(), true);
		UpdateInfo("machinePrice: ", slotsEngine.machinePrice.ToString(Game.numberFormatInt) + "\n", true);
		UpdateInfo("OVERLAY: ", slotsEngine.HasState(SlotsEngine.State.OVERLAY).ToString(), true);
		UpdateInfo("AUTOSPIN: ", slotsEngine.HasState(SlotsEngine.State.AUTOSPIN).ToString(), true);
		
		// Overlay names are read by index, one per line after a leading newline.
		var count = slotsEngine.GetOverlayCount();
		string textList = "\n";
		for (int i = 0; i < count; i++)
		{
			textList = textList + slotsEngine.GetOverlayName(i) + "\n";
		}
		UpdateInfo("current overlays: ",textList ,true);

		if (slotsEngine.machine.type == SlotMachine.MachineType.FiveStar)
		{
			UpdateInfo("locked:\n" , PrettyPrint.printJSON(fiveStarSlotMachine.freespinStarsLocked, false, false), true); 
		}
		
		UpdateInfo("machine.creditWinningsMult: ", slotsEngine.machine.creditWinningsMult.ToString()+ "x\n",true);
		UpdateInfo("RESPIN: ", slotsEngine.HasState(SlotsEngine.State.RESPIN).ToString(), true);
		UpdateInfo("REDEEMING: ", slotsEngine.HasState(SlotsEngine.State.REDEEMING).ToString(), true);
		UpdateInfo("SPINNING: ", slotsEngine.HasState(SlotsEngine.State.SPINNING).ToString(), true);

		table.Reposition();
	}

	string LastSlotResults()
	{
		string textList = "\n";
		// Rows form the outer loop and reels the inner one, so a 3-row, 5-reel machine gives three
		// lines of five symbols, each symbol followed by three spaces.
		for (int r = 0; r < SlotsEngine.Instance.machine.numberOfRows; r++)
		{
			for (int i = 0; i < SlotsEngine.Instance.machine.numberOfReels; i++)
			{
				textList = textList + SlotsEngine.Instance.machine.GetSymbol(i,r) + "   ";
			}
			textList += "\n";
		}
		return textList;
	}
}
