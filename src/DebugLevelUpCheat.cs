/*
 * Button component whose OnClick handler does nothing at all.
 */
using UnityEngine;

public class DebugLevelUpCheat : MonoBehaviour {

	void OnClick() {
	}
}
