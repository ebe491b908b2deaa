using UnityEngine;

public class DarkenReelsOnActivate : MonoBehaviour {
	
	public bool unDarkenOnDeactivate = true;
	
	/// <summary>
	/// The reels darken whenever this object becomes active and, if unDarkenOnDeactivate is set, undarken when it is disabled.
	/// </summary>
	void OnEnable()
	{
		WinBoxes winBoxes = MonoSingleton<WinBoxes>.Instance;
		
		winBoxes.DarkenReels();
	}
	
	void OnDisable()
	{
		WinBoxes winBoxes = MonoSingleton<WinBoxes>.Instance;
		
		if (unDarkenOnDeactivate)
			winBoxes.Undarken();
	}
}
