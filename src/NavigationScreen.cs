/*
 * Describes one entry in the back-navigation history: the kind of screen, its data string and, for
 * profiles, the tab to open.
 */
using System;

public enum ScreenType { ClubScene, Profile, GameScene, LobbyScene };

public class NavigationScreen
{
    public ScreenType stype { get; set; }
    public string data { get; set; }
	public ProfileTab tab { get; set; }
	
    public override string ToString()
    {
        return String.Format("ScreenType: {0}, data: {1} ", stype.ToString(), data);
    }

    /// <summary>
    /// Two entries match when their type and data match and the tab is ignored, so Profile entries
    /// that differ only by tab count as the same. Two nulls are also equal.
    /// </summary>
    public static bool operator ==(NavigationScreen a, NavigationScreen b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        return a.stype == b.stype && a.data == b.data;
    }

    public static bool operator !=(NavigationScreen a, NavigationScreen b)
    {
        return !(a == b);
    }
}
