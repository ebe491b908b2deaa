using UnityEngine;
using System.Collections.Generic;

public class PerGamePrefabLoadList : MonoBehaviour {
	/// <summary>
	/// Names of prefabs, without extension, loaded from "subPath/name".
	/// </summary>
	[HideInInspector]public List<string> prefabList;
	public string description = string.Empty;	//just an in-editor only field for notes
	/// <summary>
	/// Not read by the loader.
	/// </summary>
	public string prefabPrefix;
	public string subPath = "ui";
}
