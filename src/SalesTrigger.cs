/*
 * Opens the sale window each time this object is enabled, and hides the object when sales close or
 * no window manager exists.
 */
using UnityEngine;

public class SalesTrigger : MonoBehaviour
{
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSalesClosed");	
	}
	
	void OnEnable()
	{
		if( null == SaleWindowManager.Instance )	
		{
			OnSalesClosed();
		}	
		else
		{
			SaleWindowManager.Instance.ShowWindow();
		}
	}
		
	void OnSalesClosed()
	{
		NGUITools.SetActive(this.gameObject, false);			
	}
}
