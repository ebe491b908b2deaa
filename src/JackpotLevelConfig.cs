/*
 * Asset that stores a serialized list of jackpot level entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotLevelConfig : ScriptableObject
{
	public List<JackpotLevelInfo> jackpotLevelList;
}
