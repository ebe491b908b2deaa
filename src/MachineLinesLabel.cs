/*
 * Each time it is enabled, writes the current slot machine's line count into the UILabel on the
 * same object.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class MachineLinesLabel : MonoBehaviour
{
	private void OnEnable()
	{
		transform.GetComponent<UILabel>().text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines.ToString();
	}
}
