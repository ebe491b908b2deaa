/*
 * Counts live instances in a static field, adding one in Awake and removing one in OnDestroy.
 */
using UnityEngine;

public class HideDuringBonusSpins : MonoBehaviour
{
	public static int count;
	
	void Awake() {
		count ++;
	}
	
	void OnDestroy() {
		count --;
	}
}
