/*
 * Routes completed store purchases to the SpecialPurchaseHandler components on the manager's own
 * object, picking the first handler whose CanHandlePurchase accepts the id, and tells every
 * handler when a purchase fails. One instance persists across scene loads; later copies destroy
 * their object.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class SerializableIAP : SerializableKeyValuePair<string, SpecialPurchaseHandler> {
}

public class SpecialPurchaseManager : MonoSingleton<SpecialPurchaseManager> {
    
	static bool initialized = false;
    
    SpecialPurchaseHandler[] purchaseHandlers;

	void Awake(){
        Initialize();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        purchaseHandlers = this.gameObject.GetComponents<SpecialPurchaseHandler>();
	}

	void Initialize(){
		// initialized is static, so once the first instance has run, any copy on another object
		// destroys itself.
		if (initialized && this.gameObject != MonoSingleton<SpecialPurchaseManager>.Instance.gameObject) {
			Destroy(this.gameObject);
			return;
		}

		// DontDestroyOnLoad applies only to root objects, hence the unparenting first.
		this.gameObject.transform.parent = null;
		DontDestroyOnLoad(this.gameObject);
		initialized = true;
	}

    SpecialPurchaseHandler GetHandler(string id) {
        // LINQ First throws when no handler accepts the id, so every purchase id needs a handler
        // that claims it.
        return purchaseHandlers.First(b => b.CanHandlePurchase(id));
    }

    public void ErrorInPurchase(string errorMessage) {
        foreach (var s in purchaseHandlers) {
            s.HandlePurchaseFailed();
        }
    }

    public void HandlePurchased(ref PurchaseModel p) {
        DelegatePurchaseToHandler(ref p);
    }

    public void DelegatePurchaseToHandler(ref PurchaseModel purchased) {
        GetHandler(purchased.Id).HandlePurchase(ref purchased);
    }
}
