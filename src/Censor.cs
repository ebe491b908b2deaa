/*
 * Masks blacklisted words by replacing each match with asterisks of the same length. Entries come
 * from a text resource with one pattern per line, where * stands for any run of characters and ?
 * for one character. Each entry becomes a case-insensitive whole-word regex. CensorText applies
 * every pattern in one call and loads the list on first use, while CensorText_Async applies one
 * pattern per frame and posts the result as a notification.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

public class Censor : MonoSingletonSelfGenerating<Censor>
{
    private IList<string> CensoredWords { get; set; }

    public static void InitCensor()
    {
        IEnumerable<string> censoredWords;
        // Load from Resources at run time; a missing asset leaves the list null.
        TextAsset blacklistAsset = Resources.Load<TextAsset>("data/blacklist_words");
        censoredWords = blacklistAsset != null ? blacklistAsset.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries) : null;
        if (censoredWords == null)
        {
            Debug.LogError("censoredWords dic not found");
        }
        Instance.CensoredWords = new List<string>(censoredWords);

    }

    public static string CensorText(string text)
    {
        if (Instance.CensoredWords == null)
        {
            InitCensor();
        }

        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        string result = text;
        // Patterns are applied in file order to the text censored so far, so later patterns also
        // see earlier asterisks.
        foreach (var censoredWord in Instance.CensoredWords)
        {
            string regularExpression = ToRegexPattern(censoredWord);
            result = Regex.Replace(result, regularExpression, StarCensoredMatch, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        return result;

    }

    private static string StarCensoredMatch(Match m)
    {
        string x = m.Captures[0].Value;
        // Example: a match of "Badly" becomes "*****", so the length of the text never changes.
        return new string('*', x.Length);
    }

    private static string ToRegexPattern(string wildcardSearch)
    {
        string regexPattern = Regex.Escape(wildcardSearch);

        // Example: "bad*" is escaped to bad\*, becomes bad.*?, and finally \bbad.*?\b, which
        // matches "bad" and "badly" but not "abad".
        regexPattern = regexPattern.Replace(@"\*", ".*?");
        regexPattern = regexPattern.Replace(@"\?", ".");
        // A leading * is dropped and replaced by an optional lazy group, so the pattern still
        // starts at a word boundary.
        if (regexPattern.StartsWith(".*?"))
        {
            regexPattern = regexPattern.Substring(3);
            regexPattern = @"(^\b)*?" + regexPattern;
        }
        regexPattern = @"\b" + regexPattern + @"\b";

        return regexPattern;
    }

    public IEnumerator CensorText_Async(string text)
    {
        string censoredText = text;
        // One word is applied per frame, and the loop yields after each word.
        for (int i = 0; i < CensoredWords.Count; )
        {
            string regularExpression = ToRegexPattern(CensoredWords[i]);
            censoredText = Regex.Replace(censoredText, regularExpression, StarCensoredMatch, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            i++;
            yield return null;
        }
        // Listeners read the censored result from the "text" key of the hashtable.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnCensorTextComplete", new Hashtable { { "text", censoredText } });
    }

    void Start()
    {
        InitCensor();
    }
}
