/*
 * Shows a one-off news popup from remote configuration until it expires or the player marks it
 * read. DataReady reads the message and expiration. It pops the message up when it is unexpired,
 * the player is not brand new, and the stored hash differs from the message's hash. MarkAsRead
 * stores that hash and saves, so the same text is not shown again.
 */
using System;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public static class NewsFlash
{
    private const string NEWS_FLASH_HASH = "new_flash_hash";
    private static string Message;
    private static DateTime Expiration;

    public static void DataReady()
    {
        JsonDictionary newsFlashConfig = App.Storage.getKnobs().getNewsFlashConfiguration();
        if (newsFlashConfig == null) return;

        // Message is kept even if the date fails to parse below, so MarkAsRead can still record
        // it.
        Message = newsFlashConfig.getString("message", string.Empty);
        string dt = newsFlashConfig.getString("expiration", string.Empty);

        try
        {
            Expiration = DateTime.Parse(dt);
        } catch(Exception e)
        {
            Debug.LogWarning(e.Message);
            return;
        }

        if(Expiration.CompareTo(DateTime.UtcNow) > 0)
        {
            Player p = App.Player;

            if (p.level == 1 && p.experience == 0) return;

            if(!p.PLAYER_STATS.ContainsKey(NEWS_FLASH_HASH) || p.PLAYER_STATS[NEWS_FLASH_HASH] != Hash(Message))
            {
                ErrorPopup.ShowErrorPopup("News Flash!", Message, true, false);
            }
        }
    }

    // The same for the same text in every run (.NET, unlike Mono, seeds string.GetHashCode anew in each process).
    private static int Hash(string text) { int h = 0; foreach (char c in text) h = h * 31 + c; return h; }

    public static void MarkAsRead()
    {
        if(Message != null)
        {
            Player p = App.Player;
            p.PLAYER_STATS.Remove(NEWS_FLASH_HASH);
            p.PLAYER_STATS.Add(NEWS_FLASH_HASH, Hash(Message));
            p.SaveState();
        }
    }
}
