using UnityEngine;

/// <summary>
/// A quick-switch that toggles between the 3d layer and UI. Attach to your main camera
/// </summary>
public class Toggle3D : MonoBehaviour
{
	/// <summary>
	/// our boolean that controls wether or not we're in 3d or not
	/// </summary>
	bool Inthreed;

	/// <summary>
	/// an array holding the gameobjects we need to toggle. Usually this will be the level root
	/// </summary>
	public GameObject[] toggleNGUILayer;
	/// <summary>
	/// Layer used when the view is toggled on; 0 is Unity's Default layer.
	/// </summary>
	public int NGUILayerNumber = 16;

	public void Update()
	{
		// Editor-only debugging aid, so Space does nothing in builds.
		if (UnityEngine.Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.Space)) //Press space to toggle the 2d view
			{
				if (Inthreed)
				{
					this.Inthreed = false;
					foreach(GameObject g in this.toggleNGUILayer)
					{
						// SetLayer applies to the whole hierarchy under each root.
						NGUITools.SetLayer(g, 0);
					}
				}
				else
				{
					this.Inthreed = true;
					foreach (GameObject g in this.toggleNGUILayer)
					{
						NGUITools.SetLayer(g, NGUILayerNumber);
					}				}
			}
		}
	}
}
