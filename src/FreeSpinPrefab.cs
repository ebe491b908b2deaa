using UnityEngine;

/// <summary>
/// Declares only a private preInitialize flag, false by default, and has no methods.
/// </summary>
public class FreeSpinPrefab : MonoBehaviour
{    
	bool preInitialize=false;
}
