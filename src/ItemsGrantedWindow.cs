/*
 * Popup that lists what the player just received, with one label group for each reward type. Show
 * fetches the shared window through the popup manager, and DoShow assigns each amount through a
 * property setter. Each setter hides its group when the amount is zero or below, or else sets its
 * text and moves it to a slot in GroupPositions. Slots are packed in the fixed order credits,
 * keys, eggs, powerups, and each setter counts only the groups before it, so the setters must run
 * in that order. The credits setter also adds the credits to the player.
 */
using Middleware;
using UnityEngine;

public class ItemsGrantedWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject Window;
    [SerializeField]
    private Vector3[] GroupPositions;
    [SerializeField]
    private UILabel _MessageLabel;
    [SerializeField]
    private UILabel _CreditsLabel;
    [SerializeField]
    private UILabel _KeysLabel;
    [SerializeField]
    private UILabel _EggsLabel;
    [SerializeField]
    private UILabel _PowerupsLabel;
    [SerializeField]
    private UILabel _ClubsLabel;
    [SerializeField]
    private GameObject _VipNotification;
    [SerializeField]
    private GameObject _FreeEggNotification;

    private bool[] occupiedPositions = new bool[4];

    private static ItemsGrantedWindow _Instance = null;
    /// <summary>
    /// Lazily fetched from the popup manager on first use and cached for later calls.
    /// </summary>
    private static ItemsGrantedWindow Instance
    {
        get
        {
            if (null == _Instance)
            {
                _Instance = ConnectionlessPopupManager.GetWindow<ItemsGrantedWindow>();
            }
            return _Instance;
        }
    }

    private int _CreditsAmount;
    private int _KeysAmount;
    private int _EggsAmount;
    private int _PowerupsAmount;
    private int _ClubsAmount;

    private int CreditsAmount
    {
        get
        {
            return _CreditsAmount;
        }

        // Every assignment passes the value to App.Player.AddCredits, so setting this property is
        // itself the grant. Credits always take the first slot, GroupPositions[0].
        set
        {
            _CreditsAmount = value;
            App.Player.AddCredits(value);
            if (_CreditsAmount <= 0)
            {
                NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, true);
                _CreditsLabel.text = "+" + _CreditsAmount.ToString();
                _CreditsLabel.transform.parent.localPosition = GroupPositions[0];
            }
        }
    }

    private int KeysAmount
    {
        get
        {
            return _KeysAmount;
        }
        set
        {
            _KeysAmount = value;
            if (_KeysAmount <= 0)
            {
                NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, true);
                _KeysLabel.text = "+" + _KeysAmount.ToString();
                // Keys go to slot 1 if credits are showing, else to slot 0; for example, credits 0
                // and keys 5 put the keys group at GroupPositions[0].
                _KeysLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(1)];
            }
        }
    }

    private int EggsAmount
    {
        get
        {
            return _EggsAmount;
        }
        set
        {
            _EggsAmount = value;
            if (_EggsAmount <= 0)
            {
                NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, true);
                _EggsLabel.text = "+" + _EggsAmount.ToString();
                // With credits 100, keys 0 and eggs 3, only credits is counted, so the eggs group
                // lands at GroupPositions[1].
                _EggsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(2)];
            }
        }
    }

    private int PowerupsAmount
    {
        get
        {
            return _PowerupsAmount;
        }
        set
        {
            _PowerupsAmount = value;
            if (_PowerupsAmount <= 0)
            {
                NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, true);
                _PowerupsLabel.text = "+" + _PowerupsAmount.ToString();
                _PowerupsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(3)];
            }
        }
    }

    private int ClubsAmount
    {
        get
        {
            return _ClubsAmount;
        }

        // Only stored; no label group is shown or positioned for club amounts.
        set
        {
            _ClubsAmount = value;
        }
    }

    /// <summary>
    /// Static entry point. Every amount defaults to zero, so callers name only the rewards they
    /// grant, and queue is passed on to the popup manager.
    /// </summary>
    public static void Show(string title = "YOU HAVE EARNED", int creditsAmt=0, int keysAmt=0, int eggsAmt=0, int powerupsAmt=0, int clubsAmt=0, bool vipApplied = false, bool freeEgg = false, int queue = 128)
    {
        Instance.DoShow(title, creditsAmt, keysAmt, eggsAmt, powerupsAmt, clubsAmt, vipApplied, freeEgg, queue);
    }

    private void DoShow(string title = "YOU HAVE EARNED", int creditsAmt=0, int keysAmt=0, int eggsAmt=0, int powerupsAmt=0, int clubsAmt=0, bool vipApplied = false, bool freeEgg = false, int queue = 128)
    {
        _MessageLabel.text = title;
        CreditsAmount = creditsAmt;
        KeysAmount = keysAmt;
        EggsAmount = eggsAmt;
        PowerupsAmount = powerupsAmt;
        ClubsAmount = clubsAmt;
        // These run after the setters, so the VIP note shows only when vipApplied is set and
        // credits are above zero; the free-egg note depends on eggs in the same way.
        NGUITools.SetActive(_VipNotification, (vipApplied && CreditsAmount > 0));
        NGUITools.SetActive(_FreeEggNotification, (freeEgg && EggsAmount > 0));
        EnableWindow(queue);
    }

    /// <summary>
    /// Gives a group's slot by counting the visible groups that come before it in the fixed order.
    /// For defaultIndex 3 with credits and eggs above zero and keys at zero, it returns 2. Each
    /// group it reads has already been set earlier in DoShow.
    /// </summary>
    private int GetFirstUnoccupiedIndex(int defaultIndex)
    {
        int returnIndex = 0;
        if (CreditsAmount > 0 && 0 < defaultIndex)
        {
            returnIndex++;
        }
        if (KeysAmount > 0 && 1 < defaultIndex)
        {
            returnIndex++;
        }
        if (EggsAmount > 0 && 2 < defaultIndex)
        {
            returnIndex++;
        }
        if (PowerupsAmount > 0 && 3 < defaultIndex)
        {
            returnIndex++;
        }
        return returnIndex;
    }

    private void EnableWindow(int queue = 128)
    {
        // The queue argument is passed on to the popup manager.
        ConnectionlessPopupManager.EnableWindow<ItemsGrantedWindow>(queue, true);
    }

    /// <summary>
    /// Only posts the UpdatePlayerStats notification. It grants nothing, since the CreditsAmount
    /// setter already added the credits when the window was shown.
    /// </summary>
    public void CollectButtonPressed()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }

}
