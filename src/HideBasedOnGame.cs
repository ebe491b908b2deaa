/*
 * On each enable, sets the object's active state to invert when the current game is in the list;
 * for games not in the list it leaves the state unchanged.
 */
using UnityEngine;


public class HideBasedOnGame : MonoBehaviour
{
    public GlobalGameNames.GameNames[] GameNames;
    public bool invert;

    private void OnEnable()
    {
        foreach (GlobalGameNames.GameNames gameName in GameNames)
        {
            if (gameName == SlotsApp.game)
            {
                NGUITools.SetActive(gameObject, invert);
                break;
            }
        }
    }
}
