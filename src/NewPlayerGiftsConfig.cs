/*
 * Gift interval parts that the manager sums into seconds; the default is four days.
 */
using UnityEngine;

public class NewPlayerGiftsConfig : ScriptableObject
{
    public int daysToGift = 4;

    public int hoursToGift;
    public int minutesToGift;
}
