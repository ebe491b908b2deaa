/*
 * Base for purchase handlers: subclasses match IDs and process purchases, and failure handling
 * does nothing by default.
 */
using UnityEngine;

public abstract class SpecialPurchaseHandler : MonoBehaviour 
{
	[SerializeField]
	public abstract string PackageId { get; }

	public abstract void HandlePurchase(ref PurchaseModel purchased);
  public abstract bool CanHandlePurchase(string id);

  public virtual void HandlePurchaseFailed() { }



}
