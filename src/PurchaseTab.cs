/*
 * Base tab with a number label and a tick object; subclasses can override both setup and locking.
 */
using UnityEngine;

public class PurchaseTab : MonoBehaviour
{
	[SerializeField] protected GameObject tickObj;
	[SerializeField] protected UILabel numLabel;

	public virtual void SetupTab( int index, bool tabLocked )
	{
		numLabel.text = index.ToString();
		LockPurchasedTab(tabLocked);
	}
	
	public virtual void LockPurchasedTab( bool val )
	{
		tickObj.SetActive(val);
	}
}
