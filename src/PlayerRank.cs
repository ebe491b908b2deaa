/*
 * Holds one winner row: its rank, player name and avatar sprite name.
 */
using UnityEngine;

public class PlayerRank
{

	public PlayerRank(int index, string pName, string aName)
	{
		Index = index;
		PlayerName = pName;
		AvatarName = aName;
	}

	public int Index{ get; set; }
	public string PlayerName{ get; set; }
	public string AvatarName{ get; set; }
	
}
