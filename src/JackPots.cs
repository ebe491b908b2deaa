/*
 * Caches one ProgressiveJackpot per level name and creates it on the first request. Later calls
 * return the cached one and ignore their seed and high-roller arguments. For high rollers, the
 * first call passes 50000 rather than 0 to the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public static class JackPots {
	static Dictionary<string, ProgressiveJackpot> jackpotTable = new Dictionary<string, ProgressiveJackpot>();
	public static ProgressiveJackpot GetJackpotFromLevelName(string levelName, int seed = 1234567, bool isHighRoller = false) {
		if (!jackpotTable.ContainsKey(levelName)) {
			jackpotTable.Add(levelName, new ProgressiveJackpot(levelName, seed, isHighRoller ? 50000 : 0, isHighRoller));
		}
		return jackpotTable[levelName];
	}
}
