/*
 * Recolors a firework's particle systems while it plays, then turns itself off. Each enable starts
 * a repeating color change and a ShutOff coroutine. ShutOff deactivates the object once PS
 * finishes, and OnDisable then cancels both.
 */
using UnityEngine;
using System.Collections;

public class FireworkColorChanger : MonoBehaviour {
	public ParticleSystem PS;
	public ParticleSystem[] exception = new ParticleSystem[0];
	public float colorChangeTime = 0.7f;

	private Color GetRandomColor {
		get {
			return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
		}
	}

	void Awake() {
		this.PS.playOnAwake = true;
	}

	void OnEnable() {
		// The first change runs at once, then one every colorChangeTime seconds.
		this.InvokeRepeating("ApplyColorChange", 0f, this.colorChangeTime);
		this.StartCoroutine(ShutOff());
	}

	void OnDisable() {
		this.CancelInvoke();
		this.StopAllCoroutines();
	}

	void ApplyColorChange() {
		Color randColor = this.GetRandomColor;

		// Passing true includes inactive children, and all of them get the same random color
		// unless listed in exception.
		ParticleSystem[] pss = this.transform.GetComponentsInChildren<ParticleSystem>(true);
		for(int i = 0; i < pss.Length; i++) {
			if(!isException(pss[i]))
				pss[i].startColor = randColor;
		}
	}

	bool isException(ParticleSystem p) {
		bool isException = false;
		for(int i = 0; i < exception.Length; i++) {
			if(p == exception[i]) {
				isException = true;
			}
		}
		return isException;
	}

	IEnumerator ShutOff() {
		// Waits the full duration first, then polls each frame until no particles remain alive.
		yield return new WaitForSeconds(PS.duration);
		while(PS.IsAlive()) {
			yield return null;
		}
		NGUITools.SetActive(this.gameObject, false);
	}
}
