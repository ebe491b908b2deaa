/*
 * Draws a full-screen debug table of per-level slot statistics read from PlayerPrefs, one row for
 * each level of the LevelManager found in Start. Each GUI pass rebuilds the table as a horizontal
 * row of vertical columns: level name, spins, spent, won and four return-to-player percentages.
 * Spent and won totals are cached per level in two arrays during the same pass so the later
 * percentage columns can reuse them, which makes the column order matter. The X button hides the
 * object.
 */
using UnityEngine;

public class DebugStats : MonoBehaviour
{
    public GUISkin guiSkin;
    private LevelManager levelManager;
    /// <summary>
    /// Sum of normal, free-spin and mini-game wins per level, filled by the Total Won column and
    /// read by RTP Total; indexed like levelManager.levels.
    /// </summary>
    private float[] totalWon;
    /// <summary>
    /// Spend per level, filled by the Total Spent column; every percentage column divides by it, so
    /// that column must be drawn first.
    /// </summary>
    private float[] totalSpent;
    private Vector2 scrollPosition;
    private Vector2 windowSize = new Vector2(Screen.width, Screen.height);

    public void Start()
    {
        levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
        // Without a LevelManager the arrays stay null; OnGUI checks levelManager before using
        // them.
        if (levelManager != null)
        {
            totalWon = new float[levelManager.levels.Length];
            totalSpent = new float[levelManager.levels.Length];
        }
    }

    public void OnGUI()
    {
        // Recomputed every pass so the area and scroll view follow screen size changes.
        windowSize = new Vector2(Screen.width, Screen.height);
        GUI.skin = guiSkin;
        GUILayout.BeginArea(new Rect(0, 0, windowSize.x, windowSize.y));

        GUILayout.BeginHorizontal(GUILayout.Width(windowSize.x));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(windowSize.x), GUILayout.Height(windowSize.y));

        if(GUILayout.Button("X",GUILayout.Width(44),GUILayout.Height(33)))
        {
            NGUITools.SetActive(gameObject,false);
        }
        if(levelManager == null)
        {
            GUILayout.Box("No levelmanager found");
        }
        else
        {

            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            GUILayout.Box("Level");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                GUILayout.Box(levelManager.levels[i].levelName);
            }
            GUILayout.EndVertical();
            



            GUILayout.BeginVertical();
            GUILayout.Box("Spins");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                // Keys are a prefix plus the level name, and a key never written reads as 0; n0
                // adds group separators, so 12345 shows as 12,345.
                GUILayout.Box(PlayerPrefs.GetInt("totalSpins_" + levelManager.levels[i].levelName).ToString("n0"));
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Box("Total Spent");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                totalSpent[i] = PlayerPrefs.GetFloat("totalSpent_" + levelManager.levels[i].levelName);
                GUILayout.Box(totalSpent[i].ToString(Game.numberFormatInt));
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Box("Total Won");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                float normalWon = PlayerPrefs.GetFloat("totalWon_" + levelManager.levels[i].levelName,0);
                float freeWon = PlayerPrefs.GetFloat("totalWonFreeSpins_" + levelManager.levels[i].levelName,0);
                float miniWon = PlayerPrefs.GetFloat("totalWonMiniGame_" + levelManager.levels[i].levelName,0);

                totalWon[i] = normalWon + freeWon + miniWon;

                GUILayout.Box(totalWon[i].ToString(Game.numberFormatInt));
            }
            GUILayout.EndVertical();




            GUILayout.BeginVertical();
            GUILayout.Box("Spin Wins");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                float rtp = 0;
                // A level with no spend shows 0% instead of dividing by zero.
                if (totalSpent[i] > 0)
                {
                    // Counts only normal spin wins. Example: 950 won on 1000 spent gives 95, which
                    // ##0.# prints as 95%; 87.5 would print as 87.5%.
                    rtp = PlayerPrefs.GetFloat("totalWon_" + levelManager.levels[i].levelName) / totalSpent[i] * 100;
                }
                GUILayout.Box(rtp.ToString("##0.#") + "%");
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Box("Free Spins");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                float rtp = 0;
                if (totalSpent[i] > 0)
                {
                    rtp = PlayerPrefs.GetFloat("totalWonFreeSpins_" + levelManager.levels[i].levelName) / totalSpent[i] * 100;
                }
                GUILayout.Box(rtp.ToString("##0.#") + "%");
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Box("Mini game");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                int plays = PlayerPrefs.GetInt("totalPlaysMiniGame_" + levelManager.levels[i].levelName);
                float rtp = 0;
                if (totalSpent[i] > 0)
                {
                    rtp = PlayerPrefs.GetFloat("totalWonMiniGame_" + levelManager.levels[i].levelName) / totalSpent[i] * 100;
                }
                // Play count goes in brackets before the percentage, e.g. (12) 40%.
                GUILayout.Box("("+plays.ToString("n0")+") "+ rtp.ToString("##0.#") + "%");
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Box("RTP Total");
            for (int i = 0; i < levelManager.levels.Length; i++)
            {
                float rtp = 0;
                if (totalSpent[i] > 0)
                {
                    // Uses the combined total, so it equals the three share columns added
                    // together, up to rounding.
                    rtp = totalWon[i] / totalSpent[i] * 100;
                }
                GUILayout.Box(rtp.ToString("##0.#") + "%");
            }
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        GUILayout.EndScrollView();
        GUILayout.EndHorizontal();
        
        GUILayout.EndArea();
    }

    public void CloseWindow()
    {
        SendMessageUpwards("OnDoubleClick");
    }
}
