/*
 * Builds the debug level-select grid at Start with one button per level from LevelManager, then
 * lays them out once. Each button is numbered by the running count in levelsAdded and configured
 * through its Setup. Buttons report a click upward to LevelSelected, which shows the chosen name
 * and the fade panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class DebugLevelSelectGrid : MonoBehaviour
{
    public DebugLevelSelectButton buttonPrefab;
    public UIPanel fullFadeScreenPanel;
    public UILabel debugNextLevelLabel;

    public List<string> levelsAdded = new List<string>();

    private UIGrid grid;

    private void Start()
    {
        grid = GetComponent<UIGrid>();

        for (int i = 0; i < LevelManager.Instance.levels.Length; i++)
        {
            AddLevel(LevelManager.Instance.levels[i]);
        }
        // Reposition runs once, after all buttons are added, so the grid lays them out in a single
        // pass.
        grid.Reposition(false);
    }

    private void AddLevel(LevelDefinition lvl, bool unavailable = false)
    {
        GameObject newButton = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
        // The suffix is the count before this add, so the names end in 000, 001 and so on, which
        // keeps child order stable.
        newButton.name += (levelsAdded.Count.ToString("000"));

        DebugLevelSelectButton button = newButton.GetComponent<DebugLevelSelectButton>();
        button.Setup(lvl);

        // Applied after Setup, so it overrides the lock and colour that Setup chose.
        if (unavailable)
        {
            NGUITools.SetActive(button.lockSprite.gameObject, true);
            button.buttonSprite.color = Color.black;

        }

        // Records the level object's name, which is not necessarily the levelName the button
        // displays.
        levelsAdded.Add(lvl.name);
    }

    /// <summary>
    /// Reached through SendMessageUpwards from a clicked button.
    /// </summary>
    public void LevelSelected()
    {
        if (debugNextLevelLabel)
        {
            debugNextLevelLabel.text = DebugLevelSelectButton.nextLevelToLoad;
        }
        if (fullFadeScreenPanel)
        {
            NGUITools.SetActive(fullFadeScreenPanel.gameObject, true);
        }
    }

    public void AddUnavailableLevels()
    {
    }

    public static List<LevelDefinition> GetListOfMachines()
    {
        // This does NOT sort the slot machines.
        return LevelManager.Instance.levels.ToList();
    }

    public static List<LevelDefinition> GetAssetsOfType(string path, string fileExtension)
    {
        return new List<LevelDefinition>();
    }
}
