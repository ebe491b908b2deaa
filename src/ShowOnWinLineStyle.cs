/*
 * When a spin wins, shows the target only if the level's win-line style for the current spin type
 * equals winLineStyle, and hides it otherwise.
 */
using UnityEngine;

public class ShowOnWinLineStyle : ShowOnWin
{
    public LinesManager.WINLINE_STYLE winLineStyle;

    protected override void Show()
    {
        SetVisible(winLineStyle == LevelManager.CurrentLevel.GetWinLineStyleFromSpinType(
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType));
    }
}
