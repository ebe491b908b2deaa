/*
 * Its Awake and OnEnable callbacks have empty bodies.
 */
using UnityEngine;

public class HideInKindleIOS : MonoBehaviour {
    
    void Awake()
    {
        
    }

	void OnEnable()
    {
        
    }
}
