/*
 * At Start, deactivates this object when the chosen feature is missing: a named symbol on the
 * machine, keys in the engine, or the level's progressive jackpot. It only hides things and never
 * activates the object.
 */
using UnityEngine;

public class ShowBasedOnSymbolAvailable : MonoBehaviour
{
    public enum AvailablityOptions
    {
        CustomSymbolName,//custom, set 'symbolName' var
        Keys,
        BibleJackpot,
        ProgressiveJackpot,
    }

    public AvailablityOptions checkAvailabilityOf;
    /// <summary>
    /// Read only for the CustomSymbolName option.
    /// </summary>
    public string symbolName = "wi";

    public void Start()
    {
        switch (checkAvailabilityOf)
        {
            case AvailablityOptions.CustomSymbolName:
                if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsSymbolAvailable(symbolName))
                {
                    NGUITools.SetActive(gameObject, false);
                }
                break;
            case AvailablityOptions.Keys:
                if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.hasKeys)
                {
                    NGUITools.SetActive(gameObject, false);
                }
                break;
            case AvailablityOptions.BibleJackpot:
                // BibleJackpot hides the object in every case, with no check.
                NGUITools.SetActive(gameObject, false);
                break;
            case AvailablityOptions.ProgressiveJackpot:
                if (!LevelManager.CurrentLevel.progressiveJackPot)
                {
                    NGUITools.SetActive(gameObject, false);
                }
                break;
        }
    }
}
