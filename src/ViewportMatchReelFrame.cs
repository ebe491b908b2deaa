using UnityEngine;

/// <summary>
/// Viewport match reel frame.
/// </summary>
[RequireComponent(typeof(UIViewport))]
public class ViewportMatchReelFrame : MonoBehaviour
{
	public string matchTag = "ReelFrame";
	
	private ScaleBasedOnAspectRatio reelFrame;
	private UIViewport viewport;
	

	/// <summary>
	/// Find the reel frame and store off a reference
	/// </summary>
	private void Start()
	{
		viewport = GetComponent<UIViewport>();
		
 		// Find the reel frame
        ScaleBasedOnAspectRatio[] reelGounds = FindObjectsOfType<ScaleBasedOnAspectRatio>();
        foreach (ScaleBasedOnAspectRatio reelGround in reelGounds)
        {
            // Only the first ScaleBasedOnAspectRatio with the matching tag is used; search order
            // is not defined.
            if (reelGround.tag == matchTag)
            {
                reelFrame = reelGround;
                break;
            }
        }
		
		// With no reel frame, LateUpdate never runs, which avoids a null access there.
		if (!reelFrame)
		{
			enabled = false;
		}
	}
	
	private void LateUpdate()
	{
		// The viewport is kept inversely sized to the frame, e.g. a scale of 0.8 gives a full size
		// of 1.25.
		viewport.fullSize = 1f / reelFrame.scale;
	}
}
