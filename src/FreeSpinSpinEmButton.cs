/*
 * Sends a click on this object to FreeSpinUI to start free spins.
 */
using UnityEngine;

public class FreeSpinSpinEmButton : MonoBehaviour {

    void OnClick () {
        MonoSingleton<FreeSpinUI>.Instance.OnStartFreeSpinPressed();
	}
}
