/*
 * On the first Update after each enable, cancels any pending Invoke calls on this component;
 * DisableSelf hides the object.
 */
using UnityEngine;

public class BlackBarTipMessage : MonoBehaviour {

	bool reset = false;
	
	void Update()
	{
		if(!this.reset) {
			this.Reset();		
		}
	}
	
	void DisableSelf()
	{
		NGUITools.SetActive(this.gameObject, false);
		reset = false;
	}
	
	void OnDisable()
	{
		reset = false;
	}
	
	private void Reset()
	{
		CancelInvoke();
		reset = true;
	}
}
