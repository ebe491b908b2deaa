/*
 * Scales the object uniformly by the current level's symbol scale at start.
 */
using UnityEngine;

public class ScaleToSymbolAspect : MonoBehaviour {
	
	void Start () 
	{
		float symbolScale = LevelManager.CurrentLevel.symbolScale;
		transform.localScale = new Vector3(symbolScale,symbolScale,symbolScale);
	}
}
