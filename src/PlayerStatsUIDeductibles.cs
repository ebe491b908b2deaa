using System;

/// <summary>
/// Stats on the UI that are locally calculated but not yet committed to the server.
/// For instance, if this has a value of '-50 credits', the PlayerController.Credits will have -50
/// added in real time but we don't know what actions the player takes in the meantime, since we batch
/// them up and send 'em on a regular basis.
/// </summary>
public static class PlayerStatsUIDeductibles
{
    /// <summary>
    /// Pending deductions not yet confirmed by the server; both are kept at zero or above.
    /// </summary>
    private static decimal _credits;
    private static int _keys = 0;             

    /// <summary>
    /// If the deduction exceeds the player's credits, both deductions reset to zero and the UI is
    /// told to refresh.
    /// </summary>
    public static decimal credits
    {
        get
        {
            if (App.Player != null && App.Player.credits - _credits < 0)
            {
                UnityEngine.Debug.LogError("GUI Display Update: UI Deductible credits (" + _credits + ") > Player Credits (" + App.Player.credits + ")! Something probably messed up. Resetting Deductible.");
                DoEmergencyZeroOut();
            }

            return _credits;
        }
    }

    public static int keys
    {
        get
        {
            if (App.Storage != null && App.Player != null && App.Player.Properties.keys - _keys < 0)
            {
                UnityEngine.Debug.LogError("GUI Display Update: UI Deductible keys (" + _keys + ") > Player Credits (" + App.Player.Properties.keys + ")! Something probably messed up. Resetting Deductible.");
                DoEmergencyZeroOut();
            }

            return _keys;
        }
    }

    /// <summary>
    /// Clears both counters together even when only one went out of range.
    /// </summary>
    private static void DoEmergencyZeroOut()
    {
        _credits = 0;
        _keys = 0;
        //send out notification to ui so it updates
        pririto.events.NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
    }

    public static void AddCreditsDeduction(int amt)
    {
        AddCreditsDeduction((decimal)amt);
    }

    /// <summary>
    /// Negative amounts are logged and ignored; RemoveCreditsDeduction must be used to lower the
    /// value.
    /// </summary>
    public static void AddCreditsDeduction(decimal amt)
    {
        if (amt < 0)
        {
            UnityEngine.Debug.LogError("Cannot add negative here.");
            return;
        }

        _credits = _credits + amt;
    }

    public static void RemoveCreditsDeduction(int amt)
    {
        RemoveCreditsDeduction((decimal)amt);
    }

    /// <summary>
    /// Clamped at zero, so removing 80 from a pending 50 leaves 0, not -30.
    /// </summary>
    public static void RemoveCreditsDeduction(decimal amt)
    {
        if (amt < 0)
        {
            UnityEngine.Debug.LogError("Cannot remove negative here.");
            return;
        }

        _credits = _credits - amt;
        _credits = Math.Max(0, _credits);
    }

    public static void AddKeysDeduction(int amt)
    {
        if (amt < 0)
        {
            UnityEngine.Debug.LogError("Cannot add negative here.");
            return;
        }

        _keys = _keys + amt;
    }

    /// <summary>
    /// Clamped at zero like credits.
    /// </summary>
    public static void RemoveKeysDeduction(int amt)
    {
        if (amt < 0)
        {
            UnityEngine.Debug.LogError("Cannot remove negative here.");
            return;
        }

        _keys = _keys - amt;
        _keys = Math.Max(0, _keys);
    }

    public static void ClearAll()               // called when there is a server error to prevent large accumulation of client-side deductible
    {
        DoEmergencyZeroOut();
    }
}
