/*
 * Places this object on an anchor point of a reel. The reel is found on Start from a parent Reel
 * or from a parent ReelFXType's reel number; if neither exists, the component disables itself. The
 * point can be carried from the reels camera into the parent camera's space through screen
 * coordinates, and is applied once or every frame.
 */
using UnityEngine;

public class AnchorToReel : MonoBehaviour
{
	public enum CameraSpace
	{
		[EnumLabel("Reels Camera")]
		ReelsCamera,
		
		[EnumLabel("Other Camera")]
		OtherCamera
	}
	
	private Reel targetReel;
	public UIAnchor.Side anchorPoint;
	public bool ranAlready = false;

	[Tooltip ("Allows you to anchor on other cameras and it will translate through screen space")]
	public CameraSpace anchorThroughCamera;

	private Camera _myCamera;
	
	[Tooltip ("Run once on start or anchor every frame")]
	public bool runOnce = true;
	
	private Camera myCamera
	{
		get
		{
			if (_myCamera == null)
			{
				_myCamera = GetComponentInParent<Camera>();
			}
			
			if (_myCamera == null)
			{
				Debug.LogError("myCamera is null", this.gameObject);
			}
			return _myCamera;
		}
	}

	private void Start ()
	{
		// A reel assigned through SetTargetReel before Start is kept.
		if (!targetReel)
		{
			targetReel = (transform).GetComponentInParent<Reel>();
		}
		
		if (!targetReel)
		{
			ReelFX.ReelFXType reelType = GetComponentInParent<ReelFX.ReelFXType>();
			
			if (reelType)
			{
				targetReel = MonoSingleton<ReelsManager>.Instance.reels[reelType.reelNumber];
			}
		}
		
		if (!targetReel)
		{
			Debug.LogError("AnchorToReelPosition: " + NGUITools.GetHierarchy(this.gameObject) + " - Reel not found, needs to be a child of a Reel or targetReel must be set manually, through code.");
			this.enabled = false;
		}
	}
	
	private void Update ()
	{
		// Clearing ranAlready makes a runOnce instance re-anchor on the next frame.
		if(!ranAlready || !runOnce)
		{
			Anchor();
			ranAlready = true;
		}
	}
	
	void Anchor()
	{
		Vector3 point = targetReel.GetAnchorPoint(anchorPoint);
		
		if (anchorThroughCamera == CameraSpace.OtherCamera)
		{
			Vector3 screenPoint = MonoSingleton<ReelsManager>.Instance.reelsCamera.WorldToScreenPoint(point);
			point = myCamera.ScreenToWorldPoint(screenPoint);
		}
		
		// Keeps this object's own z, so only x and y follow the reel.
		this.transform.position = new Vector3(point.x, point.y, this.transform.position.z);
	}
	
	public void SetTargetReel ( int reelNumber)
	{
		targetReel = MonoSingleton<ReelsManager>.Instance.reels[reelNumber];
	}
}
