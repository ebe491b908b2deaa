/*
 * Keeps this transform pinned to a side, corner or center of the UI camera's pixel rectangle,
 * recomputed every LateUpdate in play and edit mode. Start can limit anchoring to the listed
 * games, decides whether a half-pixel shift applies, and places the object once right away. A
 * relative pixel offset, rounding and the half-pixel shift are applied in screen space before
 * converting back to world space at the object's current depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnchorToCamera : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
	
	public bool conditionalAnchor = false;
	private bool canAnchor = false;
	
	public GlobalGameNames.GameNames[] gamesAllowed = new GlobalGameNames.GameNames[0];
	
	public Camera _uiCamera;

	public Side side = Side.Center;
	public bool halfPixelOffset = true;
	public Vector2 relativeOffset = Vector2.zero;

	bool mNeedsHalfPixelOffset = false;

	[Tooltip("Round transform values. Defaulted to false for velvaVia.")]
	public bool pixelPerfect = false;

	public bool runOnlyOnce = false;

	[System.NonSerialized]
	Transform mTrans;
	[System.NonSerialized]
	Animation mAnim;
	[System.NonSerialized]
	Rect mRect;
	[System.NonSerialized]
	UIRoot mRoot;

	public Camera uiCamera
	{
		get
		{
			if (_uiCamera == null) _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			return _uiCamera;
		}
	}
	
	void Awake()
	{
		mTrans = transform;
		mAnim = animation;
		mRect = new Rect();
	}
	
	void Start ()
	{
		if (conditionalAnchor)
		{
			// Evaluated once in Start, so later game changes are not seen; with an empty
			// gamesAllowed list canAnchor stays false and LateUpdate pins the object to local
			// zero.
			canAnchor = ContainsGame();
		}

		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		mNeedsHalfPixelOffset = (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.XBOX360 || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor);

		if (mNeedsHalfPixelOffset)
		{
			// On these Windows-family platforms, the half-pixel shift is kept only for shader
			// levels below 40.
			mNeedsHalfPixelOffset = SystemInfo.graphicsShaderLevel < 40;
		}

		LateUpdate();
	}
	
	void LateUpdate ()
	{
		if (conditionalAnchor && !canAnchor)
		{
			mTrans.localPosition = Vector3.zero;
			return;
		}

		// Leaves the position to a playing animation.
		if (mAnim != null && mAnim.enabled && mAnim.isPlaying) return;

		// Get the camera's pixel rect
		mRect = uiCamera.pixelRect;

		// Calculate the camera's center
		float x = (mRect.xMin + mRect.xMax) * 0.5f;
		float y = (mRect.yMin + mRect.yMax) * 0.5f;

		Vector3 pos = new Vector3(x, y, 0f);

		// Example: a 1024x768 rect with side TopRight gives (1024, 768); relativeOffset (-10, -10)
		// makes (1014, 758), and on an orthographic camera the half-pixel shift gives (1013.5,
		// 758.5).
		if (side != Side.Center)
		{
			//use the camera's pixel rect as base reference 
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
			{
				pos.x = mRect.xMax;
			}
			else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
			{
				pos.x = x;
			}
			else
			{
				pos.x = mRect.xMin;
			}

			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
			{
				pos.y = mRect.yMax;
			}
			else if (side == Side.Left || side == Side.Center || side == Side.Right)
			{
				pos.y = y;
			}
			else
			{
				pos.y = mRect.yMin;
			}
		}

		// Calculate the anchored's pixel rect
		var mRectWidth = mRect.width;
		var mRectHeight = mRect.height;

		// Calculate the target's position in pixels
		pos.x += relativeOffset.x;
		pos.y += relativeOffset.y;

		if (uiCamera.orthographic)
		{
			if (pixelPerfect)
			{
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
			}

			if (halfPixelOffset && mNeedsHalfPixelOffset)
			{
				pos.x -= 0.5f;
				pos.y += 0.5f;
			}
		}

		// Keeps the object's current distance from the camera, so only x and y move.
		pos.z = uiCamera.WorldToScreenPoint(mTrans.position).z;
		pos = uiCamera.ScreenToWorldPoint(pos);

		if (mTrans.position != pos)
		{
			mTrans.position = pos;
		}

		// Destroys just this component, and only in play mode, so the position stays where it was
		// first placed.
		if(runOnlyOnce && Application.isPlaying)
		{
			Destroy(this);
		}
	}
	
	private bool ContainsGame()
	{
		for (int i=0; i<gamesAllowed.Length; i++)
		{
			if (gamesAllowed[i] == SlotsApp.game)
			{
				return true;
			}
		}
		return false;
	}
}
