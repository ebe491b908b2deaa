// Destroys its object when a new scene has loaded, for objects that must not outlive the scene change.
using UnityEngine;

public class DestroyOnLevelWasLoaded : MonoBehaviour
{
	void OnLevelWasLoaded(int level)
	{
		Destroy(gameObject);
	}
}
