/*
 * Shows, every frame, the hierarchy path of the collider that NGUI's UI camera last hit, with
 * quotes stripped, or "None" when nothing was hit.
 */
using UnityEngine;

// establish what object/layer was last clicked
public class DebugLastHit : DebugInfoPanel
{
	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		AddInfo("LastHit:", GetLastHit(),false);
	}
	
	private void Update ()
	{
		UpdateInfo("LastHit:", GetLastHit(),false);
	}
	
	private string GetLastHit()
	{
		if (UICamera.lastHit.collider)
		{
			return NGUITools.GetHierarchy(UICamera.lastHit.collider.gameObject).Replace("\"",string.Empty);
		}
		else
		{
			return "None";
		}
	}
}
