/*
 * Switches a group of scene objects between a standard look and an alternative look through one
 * call to ShowAlternative. The flag turns one object list on and the other off. It then applies
 * the matching list of saved local transforms and sets the matching color on every listed widget.
 */
using UnityEngine;

public class AlternativeDisplay : MonoBehaviour
{
	[SerializeField] private GameObject[] ObjectsToShow;
	[SerializeField] private GameObject[] ObjectsToHide;
	[SerializeField] private ObjectTransformPair[] AlternativeTransforms;
	[SerializeField] private ObjectTransformPair[] StandardTransforms;
	[SerializeField] private Color AlternativeColor;
	[SerializeField] private Color StandardColor;
	[SerializeField] private UIWidget[] WidgetsToColor;

	/// <summary>
	/// An object that is in only one transform list keeps the transform it last had when the other
	/// mode is chosen. Calling this twice with the same flag gives the same result.
	/// </summary>
	public void ShowAlternative(bool show)
	{
		for (int o = 0; o < ObjectsToShow.Length; o++)
		{
			NGUITools.SetActive(ObjectsToShow[o], show);
		}

		for (int o = 0; o < ObjectsToHide.Length; o++)
		{
			NGUITools.SetActive(ObjectsToHide[o], !show);
		}
		
		if (show)
		{
			for (int a = 0; a < AlternativeTransforms.Length; a++)
			{
				AlternativeTransforms[a].Key.localPosition = AlternativeTransforms[a].Value.position;
				// Rotation is stored as Euler angles in degrees and is turned into a quaternion
				// here.
				AlternativeTransforms[a].Key.localRotation = Quaternion.Euler(AlternativeTransforms[a].Value.rotation);
				AlternativeTransforms[a].Key.localScale = AlternativeTransforms[a].Value.scale;
			}

			for (int w = 0; w < WidgetsToColor.Length; w++)
			{
				WidgetsToColor[w].color = AlternativeColor;
			}
		}
		else
		{
			for (int s = 0; s < StandardTransforms.Length; s++)
			{
				StandardTransforms[s].Key.localPosition = StandardTransforms[s].Value.position;
				StandardTransforms[s].Key.localRotation = Quaternion.Euler(StandardTransforms[s].Value.rotation);
				StandardTransforms[s].Key.localScale = StandardTransforms[s].Value.scale;
			}

			for (int w = 0; w < WidgetsToColor.Length; w++)
			{
				WidgetsToColor[w].color = StandardColor;
			}
		}
	}
}
