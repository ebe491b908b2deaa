/*
 * Waits for OnMachinesCreated, then after one second loads the SaleWindowManager prefab
 * asynchronously from Resources and instantiates it once so that it persists across scene loads.
 * The static loaded flag makes any later instantiator destroy itself when the notification
 * arrives.
 */
using UnityEngine;
using System.Collections;

public class SaleWindowInstantiator : MonoBehaviour {
	static bool loaded = false;

	private int state = 0;
	private ResourceRequest request;

	private void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
		GameObject.DontDestroyOnLoad(gameObject);
	}

	private void OnMachinesCreated() {
		if(loaded){
			Destroy(gameObject);
			return;
		}

		StartCoroutine(LoadAsync());
	}

	IEnumerator LoadAsync() {
		yield return new WaitForSeconds(1f);
		request = Resources.LoadAsync("prefabs/SaleWindowManager");
		state = 1;
	}

	private void Update() {
		// state becomes 1 only after the coroutine has assigned request, so request is not read
		// while it is null.
		if(state == 0) return;

		if(!loaded && request.isDone){
			loaded = true;
			state = 0;

			GameObject saleWindowPrefab = Instantiate(request.asset) as GameObject;
			saleWindowPrefab.name = "SaleWindowManager (Instanced)";
			GameObject.DontDestroyOnLoad(saleWindowPrefab);
		}
	}
}
