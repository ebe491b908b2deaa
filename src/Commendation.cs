/*
 * Two plain data holders that copy their constructor arguments into public fields. Commendable
 * holds an id, a player name, a contribution and an avatar id. Commendation holds a player name, a
 * contribution and a group number.
 */
using UnityEngine;

public class Commendable
{
    public string id;
    public string playerName;
    public int contribution;
    public int avatarID;
    public Commendable(string id, string playerName, int contribution, int avatarID)
    {
        this.id = id;
        this.playerName = playerName;
        this.contribution = contribution;
        this.avatarID = avatarID;
    }
}
public class Commendation
{
    public string playerName;
    public int contribution;
    public int groupNum;
    public Commendation(string playerName, int contribution, int groupNum)
    {
        this.playerName = playerName;
        this.contribution = contribution;
        this.groupNum = groupNum;
    }
}
