/*
 * Drives the horizontally scrolling strip of machine buttons. On Start it posts a ready
 * notification through NotificationCenter, then sizes the panel's clip width to the UI camera. It
 * exposes the grid's sort function and helpers to reposition, center on or reset the grid and drag
 * panel. MachineStatePayload is the lock-state bundle that MachineDisplayRoot hands to its child
 * displays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MachineStatePayload
{
	public MachineLockedInfo LockedState;
	public bool IsNew;

	public string machineDisplayName;

	public MachineStatePayload(MachineLockedInfo lockedState, bool isNew)
	{
		LockedState = lockedState;
		IsNew = isNew;
	}

	public override string ToString()
	{
		return string.Format("[MachineStatePayload] IsNew={0}, LockedState={1}", IsNew, LockedState.ToString());
	}
}

public class MachineButtonSliderController : MonoSingleton<MachineButtonSliderController>
{
	public const string OnMachineButtonSliderControllerReady = "OnMachineButtonSliderControllerReady";

	public UIGrid gridObject;
	public Transform hiddenObject;
	public UIDraggablePanel draggablePanel;
	public UICenterOnTarget centerOnTargetComp;

	Camera uiCamera;
	UIRoot mroot;
	UIPanel mpanel;

	public CustomUIGridSortingFunction MachineSortingDelegate
	{
		get
		{
			return gridObject.customSortingFunction;
		}
		set
		{
			gridObject.customSortingFunction = value;
		}
	}

	void Start()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, OnMachineButtonSliderControllerReady);
		if(mpanel == null)
		{
			mpanel = GetComponent<UIPanel>();
		}
		UpdatePanelSize();
	}

	public void RefreshSlider()
	{
		StartCoroutine(DelayedReposition());
	}

	/// <summary>
	/// The short wait lets grid children added or changed in the same frame settle before
	/// Reposition. Each RefreshSlider call starts its own coroutine, so rapid calls reposition more
	/// than once.
	/// </summary>
	private IEnumerator DelayedReposition()
	{
		yield return new WaitForSeconds(0.1f);
		gridObject.Reposition();
	}

	public void HandleMachinesPopulated()
	{
		FD.Execute<HighRollerManager>("TryHighRollerButtonAddition", this.gridObject.gameObject);
	}

	public void centerOnMachine(GameObject target)
	{
		centerOnTargetComp.RecenterOnGameObject(target);
	}

	public void setToLeftmostMachine()
	{
		draggablePanel.ResetPosition();

	}

	// Handles splitscreen viewports
	public void UpdatePanelSize()
	{
		if(uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
		}
		if(mroot == null)
		{
			mroot = NGUITools.FindInParents<UIRoot>(this.gameObject);
		}
		if(uiCamera == null)
		{
			return;
		}
		
		var pr = uiCamera.pixelRect;
		var ph = 1.0f;
		if (mroot != null)
		{
			ph = mroot.pixelSizeAdjustment;
		}
		var w = pr.width;
		var h = pr.height;
		// A pixelSizeAdjustment other than 1 can only come from a found UIRoot, so mroot is
		// non-null here. Example: a 2048x1536 pixel rect with activeHeight 768 gives 768/1536 =
		// 0.5, so the clip width becomes 1024 virtual units.
		if (ph != 1f && h > 1f)
		{
			var adjsutment = mroot.activeHeight / h;
			w *= adjsutment;
		}

		// Only the width (z) of the clip range changes; the center and height are kept.
		var crect = mpanel.clipRange;
		crect.z = w;
		mpanel.clipRange = crect;
	}
}
