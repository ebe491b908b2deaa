/*
 * A tappable machine tile inside a tournament panel that shows the machine's sprite, shadow and
 * optional title, and launches that machine through the owning panel. init stores the panel and
 * assigns sprite depths. setLevel stores the machine name that the VIP check and the launch read,
 * so both must run before ToggleVipLocks or OnClick. OnPress resets the drag distance and OnDrag
 * adds to it, so a click that ends a drag longer than accidentalDragMagnitude is ignored.
 */
using UnityEngine;

public class LaunchTournamentButton : MonoBehaviour
{
    [SerializeField]
    private UISprite gameSprite;
    [SerializeField]
    private UISprite shadowSprite;
    [SerializeField]
    private UISprite titleSprite;
    [SerializeField]
    private UIAtlas gameLogosAtlas;

    private string machineName;
    private Vector2 draggedAmountSincePressed = Vector2.zero;
    private TournamentGamePanel tournamentGamePanel;

    [SerializeField]
    private float accidentalDragMagnitude = 16f;

    [SerializeField]
    private GameObject vipLabel;

    public void init(TournamentGamePanel tournamentGamePanel, int index)
    {
        this.tournamentGamePanel = tournamentGamePanel;
        // Each button takes a band of three depths below the one before it: index 0 gives title
        // 200, game 199, shadow 198, and index 1 gives 197, 196, 195.
        int depth = 200 - (3 * index);
        titleSprite.depth = depth;
        gameSprite.depth = --depth;
        shadowSprite.depth = --depth;
    }

    public void setLevel(string machineName)
    {
        this.machineName = machineName;

        gameSprite.spriteName = machineName;
        gameSprite.MakePixelPerfect();

        shadowSprite.spriteName = machineName;
        shadowSprite.MakePixelPerfect();

        // A title is shown only when the logos atlas holds a sprite named after the machine plus
        // "_title".
        if (atlasContains(machineName + "_title"))
        {
            titleSprite.spriteName = machineName + "_title";
            titleSprite.MakePixelPerfect();

            NGUITools.SetActive(titleSprite.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(titleSprite.gameObject, false);
        }
    }

    public void ToggleVipLocks(bool state)
    {
        // An inactive button keeps its old lock state until this is called again while it is
        // active.
        if (!gameObject.activeSelf)
            return;
        bool locked = state && !isUnlockedVipMachine();
        NGUITools.SetActive(vipLabel, locked);
        NGUITools.SetActive(shadowSprite.gameObject, !locked);
        gameSprite.alpha = locked ? .75f : 1;
    }

    private bool isUnlockedVipMachine()
    {
        // The machine counts as unlocked when the VIP level reaches its required level or the
        // player has unlocked it by name.
        return DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2) >= LevelManager.Instance.GetLevelDefinition(machineName).vipReqLevel || App.Player.Properties.VipUnlockedMachines.Contains(machineName);
    }
    private bool atlasContains(string spriteName)
    {
        if (gameLogosAtlas == null)
        {
            return false;
        }
        return gameLogosAtlas.GetListOfSprites(spriteName).size > 0;
    }

    public void OnClick()
    {
        // Example: drags of (10, 0) and (0, 10) sum to (10, 10), a magnitude of about 14.1, which
        // is under the default 16, so the click still counts.
        if ( draggedAmountSincePressed.magnitude > accidentalDragMagnitude )
        {
            return;
        }
        
        if (isUnlockedVipMachine())
        {
            tournamentGamePanel.LaunchMachine(this.machineName);
        }
    }

    private void OnPress( bool isPressed )
    {
        if ( isPressed )
        {
            draggedAmountSincePressed = Vector2.zero;
        }
    }
    private void OnDrag( Vector2 delta )
    {
        draggedAmountSincePressed += delta;
    }
}
