/*
 * Sets the alpha of the UIPanel and UIWidget on this object to the inspector value each time it is
 * enabled. With runOnce set, this happens only the first time.
 */
using UnityEngine;

public class SetAlphaOnEnable : MonoBehaviour
{
	public float alpha;
	public bool runOnce = false;
	private bool ranAlready = false;
	
	public void OnEnable()
	{
		if(runOnce && ranAlready)
			return;
		
		SetAlpha();
	}
	
	public void SetAlpha()
	{
		// Set before the lookups, so a direct SetAlpha call also counts as the one run.
		ranAlready = true;
		UIPanel p = this.gameObject.GetComponent<UIPanel>();
		if(p != null)
			p.alpha = alpha;
		
		UIWidget w = this.gameObject.GetComponent<UIWidget>();
		if(w != null)
			w.alpha = alpha;
	}
}
