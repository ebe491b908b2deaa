/*
 * Exposes the object's name and a Toggle that always deactivates the object through
 * NGUITools.SetActive. The active flag is not read here.
 */
using UnityEngine;

public class ToggleableComponent : MonoBehaviour
{
    public bool active = true;
	
	public string GetName() { return this.gameObject.name; }
	
	public void Toggle()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
