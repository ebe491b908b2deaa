// Destroys its object as soon as it is disabled; popups marked with it are loaded anew each time.
using UnityEngine;

public class DestroyOnDisable : MonoBehaviour
{
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
