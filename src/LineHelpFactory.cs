/*
 * Fills the attached UIGrid with one help block per payline of the current slot machine, starting
 * at startLine and taking at most maxLines entries, so that several factories can split the lines
 * into pages.
 */
using UnityEngine;
/*
	Generates LineHelpBlock objects in NGUI, for a GameObject
*/
[RequireComponent(typeof(UIGrid))]
public class LineHelpFactory : MonoBehaviour {
	

	public LineHelpBlock lineBlockPrefab;
	public LineHelpBlock lineFruitBlock;

	[Tooltip("Start at this line")]
	public int startLine = 0;
	[Tooltip("Maximum number of lines to show on this factory (use this to split into pages)")]
	public int maxLines = 120;

	// Use this for initialization
	void Start () 
	{
		UIGrid _grid = gameObject.GetComponent<UIGrid>();

		// If the start is past the machine's last line, the grid is left empty and is never
		// repositioned.
		if(startLine >= MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines)
		{
			return;
		}

		// loop thru the stringified lines, add a block for each.
		for (int i = startLine; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines; i++)
		{
			if(i >= startLine + maxLines)
			{
				break;
			}
			
			int[] pattern = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineStrings[i];
			// Fruit machines use the fruit block prefab, and every other machine type uses the
			// standard one.
			GameObject newPanel = NGUITools.AddChild(gameObject, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type != SlotMachine.MachineType.TheFruit? lineBlockPrefab.gameObject : lineFruitBlock.gameObject);
			LineHelpBlock lineHelp = newPanel.GetComponent<LineHelpBlock>();
			// Line colours are looked up one-based, so pattern index 0 gets colour 1.
			lineHelp.Init(pattern, MonoSingleton<LinesManager>.Instance.GetLineColor(i+1));
		}
		_grid.Reposition();
	}
}
