using UnityEngine;

public class AnimateIntermittently : MonoBehaviour {
	
	public float startDelay = 5.0f;
	public float intermittentTime = 5.0f;
	
	// Use this for initialization
	void Start () {
		// The first play waits startDelay, then repeats every intermittentTime.
		InvokeRepeating("playAnimation",startDelay,intermittentTime);
	}
	
	void playAnimation() {
		animation.Play();
	}
}
