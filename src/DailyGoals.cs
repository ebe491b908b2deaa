/*
 * Holds the completed-goals label and a collected flag, with no behavior of its own.
 */
using UnityEngine;

public class DailyGoals : MonoBehaviour
{
	public UILabel goalsCompletedLabel;
	public bool collected = false;
}
