/*
 * Adds a tracker event named after each UIButtonLog's GameObject. Buttons that register before
 * Init supplies a tracker are queued without duplicates and added when Init runs; buttons that
 * register afterwards are added immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UIButtonLogManager
{
    #region Constants
    private const string EVENT_PREFIX = "UIButtonLog_";
    #endregion

    #region Private Variables
    private static List<UIButtonLog> _preRegistrationButtons = new List<UIButtonLog>();
    private static Tracker _tracker = null;
    #endregion

    #region Public Methods
    public static void Init(Tracker tracker)
    {
        _tracker = tracker;

        // The queue is kept after this loop, so calling Init again adds every queued button to the
        // new tracker.
        foreach (UIButtonLog item in _preRegistrationButtons)
        {
            RegisterEvent(item);
        }
    }
    
    public static void Register(UIButtonLog button)
    {
        if (_tracker == null)
        {
            if (!_preRegistrationButtons.Contains(button))
            {
                _preRegistrationButtons.Add(button);
            }
        }
        else
        {
            RegisterEvent(button);
        }
    }

    static void RegisterEvent(UIButtonLog button)
    {   
        // For example, a button named Play produces the event UIButtonLog_Play.
        _tracker.AddEvent(EVENT_PREFIX + button.gameObject.name);
    }
    #endregion
}
