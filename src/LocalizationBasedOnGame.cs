/*
 * Picks the localization key and fallback text for the current game. If gameSpecificKeys has an
 * entry for SlotsApp.game, its "key" and "defaultString" values each replace the defaults
 * independently, and the result is passed to Localization.Localize. gameSpecificKeys must not be
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

using GameNames = GlobalGameNames.GameNames;

public class LocalizationBasedOnGame : MonoSingletonSelfGenerating<LocalizationBasedOnGame>
{
    public static string Localize(string defaultKey, string defaultString, Dictionary<GameNames, Dictionary<string,string>> gameSpecificKeys)
    {
        string key = defaultKey;
        string s = defaultString;
        if(gameSpecificKeys.ContainsKey(SlotsApp.game))
        {
            if(gameSpecificKeys[SlotsApp.game].ContainsKey("key"))
            {
                key = gameSpecificKeys[SlotsApp.game]["key"];
            }
            if(gameSpecificKeys[SlotsApp.game].ContainsKey("defaultString"))
            {
                s = gameSpecificKeys[SlotsApp.game]["defaultString"];
            }
        }

        return Localization.Localize(key, s, false);
    }
}
