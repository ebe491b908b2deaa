/*
 * Rejects text that contains any line of a word list, loaded once from the Resources text asset
 * data/objectionables. Matching is by lower-case substring.
 */
using UnityEngine;
using System;

public class Objectionable
{
    private static bool initialized = false;
    private static string[] objectionables;
    public static bool Valid(string words)
    {
        if (!initialized)
        {
            initialize();
        }

        // Matching uses substrings, so a listed word inside a longer word also fails. For example,
        // with "bad" listed, "Badger" lowers to "badger" and returns false.
        string compareable = words.ToLower();

        for (int i = 0; i < objectionables.Length; i++)
        {
            if (compareable.Contains(objectionables[i]))
            {
                return false;
            }
        }
        return true;
    }
 
    static void initialize()
    {
        // The entries are not lower-cased, so only lower-case entries can match the lowered input.
        objectionables = (Resources.Load("data/objectionables", typeof(TextAsset)) as TextAsset).text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        initialized = true;
    }
}
