/*
 * Maps symbol names to tile colors set in the inspector; GetColor returns the first matching
 * entry's color, or white if none match.
 */
using UnityEngine;

public class SymbolColorSet : MonoBehaviour {
	[System.Serializable]
	public class SymbolColorSetDef {
		public string symbolName = string.Empty;
		public Color tileColor = Color.white;
	}

	public SymbolColorSetDef[] colors;

	public Color GetColor(string symbol) {
		foreach(SymbolColorSetDef def in colors) {
			if(def.symbolName == symbol) return def.tileColor;
		}
		return Color.white;
	}
}
