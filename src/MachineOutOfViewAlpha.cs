using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using net.usersource.P31;

/// <summary>
/// 
/// This class is needed because it prevents unseen machines from making layout changes
/// due to NGUI auto anchor. Yup, turn alpha on and off to deal with it :/
/// 
/// </summary>
public class MachineOutOfViewAlpha : MonoBehaviour
{
	public UIPanel panelToHide;

	private Camera viewingCamera;
    private Collider myCollider;
    private Plane[] planes;
    private bool ready;
	public bool recalculateOnLayoutChange = false;

	void Start()
	{
		if (recalculateOnLayoutChange)
		{
			this.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged);
		}
	}

	/// <summary>
	/// The short delay lets the new layout settle before the frustum planes are recomputed.
	/// </summary>
	void HandleOnLayoutChanged (IEventObject obj) {
		StartCoroutine(waitThenStartCheck(0.1f));
	}

	void OnEnable()
	{
		StartCoroutine(waitThenStartCheck());
	}

	/// <summary>
	/// Frustum planes are captured once here, so a moving camera is not tracked until the next
	/// enable or layout change.
	/// </summary>
	IEnumerator waitThenStartCheck(float seconds = 2.0f)
	{
		yield return new WaitForSeconds(seconds);

		viewingCamera = transform.parent.GetComponent<MachineCamHolder>().cameraThatDrawsItems;
		if (viewingCamera == null)
		{
			// After Destroy this method still runs to the end and sets ready, so Update may test
			// against null planes for the rest of the frame.
			Destroy(this);
		}
		else
		{
			planes = GeometryUtility.CalculateFrustumPlanes(viewingCamera);
		}

		myCollider = collider;
		ready = true;
	}

	void Update()
    {
        if (ready)
        {
            // Panel alpha alone is toggled, leaving the objects active, so off-screen tiles stay
            // in the layout.
            if (GeometryUtility.TestPlanesAABB(planes, myCollider.bounds))
            {
				panelToHide.alpha = 1.0f;
            }
            else
            {
				panelToHide.alpha = 0.0f;
            }
        }
    }

}
