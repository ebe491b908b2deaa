using UnityEngine;



public class IfPurchaserDisable : OnDataReadySubscriber
{
	[SerializeField]bool enableInstead=false;
	[SerializeField]GameObject childForVigilantParent;
	
	/// <summary>
	/// A missing target defaults to this object. The state is checked on awake, when data is ready,
	/// and on every enable.
	/// </summary>
	protected override void DoAwake()
	{
		if(childForVigilantParent == null) childForVigilantParent = gameObject;
		CheckToDisable();
		base.DoAwake();
	}
	
	
	// data ready
	/// <summary>
	/// sent after the user inventory data is done loading
	/// subscriber's function
	/// </summary>
	protected override void DoOnDataReady()
	{	
		CheckToDisable();
		base.DoOnDataReady();
	}
	
	void OnEnable()
	{
		CheckToDisable();
	}
	
	
	/// <summary>
	/// helper function to check to cause action
	/// </summary>
	void CheckToDisable()
	{
		// Nothing changes until both the storage and the player exist.
		if(App.Storage != null && null != App.Player)
		{
			// if the user is a purchaser
			if(AdsWrapper.IsPurchaser())
			{
				// either make active or deactive based on the purchaser state
				NGUITools.SetActive(childForVigilantParent, enableInstead);
			}
			else
			{
				// either make active or deactive based on the purchaser state
				NGUITools.SetActive(childForVigilantParent, !enableInstead);
			}
			
		}
	}
}
