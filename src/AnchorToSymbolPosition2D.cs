/*
 * Places this object at a reel symbol position from the SymbolPositionManager singleton. It
 * anchors once by itself in the first LateUpdate after the manager reports ready, and again on
 * each SetParams or AnchorDown call.
 */
using com.ixmeza.reels;
using UnityEngine;

public class AnchorToSymbolPosition2D : MonoBehaviour
{
	public SymbolPositionManager.E_CAMERA_SPACE cameraSpace = SymbolPositionManager.E_CAMERA_SPACE.GAME;
	public int reel;
	public int pointIndex;	
	public Vector3 offset = Vector3.zero;
	
	private Vector3 previousPosition = Vector3.zero;
	private bool isInitalized = false;
	private bool hasPerformed = false;
	private bool hasAnchored;

	public bool x = true;
	public bool y = true;
	public bool z = true;

	private bool CanReposition {
		get {	return MonoSingleton<SymbolPositionManager>.Instance.IsReady; }
	}

	void LateUpdate(){
		if (!CanReposition)
			return;
		if (!hasAnchored) {
			hasAnchored = true;

			AnchorDown();
		}
	}

	public void SetParams(int reelIndex, int rowIndex) {
		this.pointIndex = rowIndex;
		this.reel = reelIndex;
		AnchorDown();
	}
	
	public void AnchorDown()
	{
		if(! CanReposition) {
			return;
		}
		
		Vector3 pointPosition = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(this.cameraSpace, this.reel, this.pointIndex);
		// Axes whose flag is off keep their current coordinate, but the offset is added on all
		// three, e.g. point (1,2,3), z off, current z 5, offset (0,0.5,0) gives (1,2.5,5).
		this.transform.position = new Vector3(
			this.x ? pointPosition.x : this.transform.position.x, 
			this.y ? pointPosition.y : this.transform.position.y, 
			this.z ? pointPosition.z : this.transform.position.z
			) + this.offset;
	}
}
