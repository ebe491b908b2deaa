/*
 * Applies renderQue to the particle renderer's material at Start, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SetParticleRenderQueue : MonoBehaviour {

	public int renderQue = 2999;
	public bool useSharedMaterial = true;

	// Use this for initialization
	void Start () {
		ApplyChanges ();
	}

	private void ApplyChanges()
	{
		// Changing the shared material affects every renderer that uses it.
		if (!useSharedMaterial) {
			this.particleSystem.renderer.material.renderQueue = renderQue;
		} else {
			this.particleSystem.renderer.sharedMaterial.renderQueue = renderQue;
		}
	}
}
