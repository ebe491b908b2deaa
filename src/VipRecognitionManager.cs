/*
 * Treats a player as a whale when their total purchases are strictly above 90.
 */
using UnityEngine;

public class VipRecognitionManager
{
    public static bool PlayerIsWhale
    {
        get
        {
            return App.Player.TotalPurchase > 90;
        }
    }
}
