/*
 * Gives each non-empty player id one random avatar index, cached in a static map so repeat calls
 * match; an empty id gets a new random index on every call.
 */
using System.Collections.Generic;

public class DefaultAvatarsHandler
{
    static Dictionary<string, int> map = new Dictionary<string, int>();

    public static int GetAvatarIdByPlayerId(string player)
    {
        if (string.IsNullOrEmpty(player)) {
            return AvatarManager.Instance.GetRandomIndexAvatar();
        }
        if(!map.ContainsKey(player))
        {
            map.Add(player, AvatarManager.Instance.GetRandomIndexAvatar());
        }
        return map[player];
    }
}
