/*
 * Mirrors this object's enabled state onto its partners: enabling or disabling it activates or
 * deactivates each non-null partner, inverted when useOppositeStates is set.
 */
using UnityEngine;

public class ActivePartners : MonoBehaviour
{
	public bool useOppositeStates = false;
	public bool enable = true;
	public bool disable = true;
	public GameObject[] partners = new GameObject[]{};
	
	void OnEnable ()
	{
		if (enable)
		{
			ActivatePartners(true);
		}
	}
	
	void OnDisable ()
	{
		if (disable)
		{
			ActivatePartners(false);
		}
	}
	
	private void ActivatePartners(bool isActive)
	{
		if (partners.Length > 0)
		{
			for (int i = 0; i < partners.Length; i++)
			{
				if (partners[i] != null)
				{
					partners[i].SetActive(useOppositeStates ? !isActive : isActive);
				}
			}
		}
	}
}
