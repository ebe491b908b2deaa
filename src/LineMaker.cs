/*
 * Draws a Vectrosity 3D line through the positions of the points transforms and fades it in or
 * out. Start sizes the line from the screen height, picks the anchor for the highlight dot, builds
 * the line through MakeLine and sets the initial active state. LineActive and InstantLineActive
 * then toggle the object. Fades tween alphaValue and push it into the line color through
 * UpdateAlpha. Update rescales the width when the resolution changes during play.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using Com.Scheduler;

[ExecuteInEditMode]
public class LineMaker : MonoBehaviour
{
	public float textureScale = 1;
	public bool activeOnStart;
	public bool reDraw = false;
	
		
	public Transform[] points = new Transform[0]; // Determines the order that the lines are drawn in.
	private Vector3[] linePoints = new Vector3[0];// current points, loaded from the transform positions
	
	
	public VectorLine myLine;
	
	public Color color = Color.green;
	public float thickness = 2.0f;
    public Material lineMaterial;
	public bool isTiledTexture;
	private LineType lineType;
	public Joins joins;
	
	/// <summary>
	/// This is the length of the alpha tween and also of the wait before a faded-out object is
	/// deactivated.
	/// </summary>
	public float fadeDuration = 2;
	
	public int guiLayer = 16;
	
	public ParticleSystem lineDotHighlight;
	public bool useEndPoint;
	private Transform lineStartingDot;
	private Color mColor = Color.green;
	private int screenHeight, screenWidth;
	public float alphaValue {get;set;}
	private Vector3[] mLinePoints;
	private int pointLength;
	private LineType mLineType;
	private Joins mJoins;
    private Material mlineMaterial;
	private float mWidth, mThickness;
	
	private bool isLineDifferent()
	{
		for (int i = 0; i < mLinePoints.Length; i++)
		{
			if(points[i].position != linePoints[i])
			{
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Activating fades from alpha 0 up to 1. Deactivating fades out and disables after
	/// fadeDuration. Activating while already active cancels any pending fade-out and fades back in.
	/// Deactivating while inactive does nothing.
	/// </summary>
	public void LineActive(bool trueOrFalse)
	{
		if(trueOrFalse)
		{
			if(!gameObject.activeSelf)
			{
				// Alpha is set to 0 before activation, so the fade-in starts from invisible rather
				// than from the last shown alpha.
				UpdateAlpha(0);
				gameObject.SetActive(true);
				if(lineDotHighlight && gameObject.activeSelf && gameObject.activeInHierarchy)
				{
					StartCoroutine(moveLineDotParticle());
				}
			}
			else
			{
				// Cancels a pending fade-out whose IsVisible would otherwise deactivate the object
				// once the fade ends. The new fade-in then starts from the current alphaValue.
				StopAllCoroutines();
				Go.killAllTweensWithTarget(this);
			}
			
		}
		else if(!gameObject.activeSelf)
		{
			return;
		}
		
		// Unity cannot start coroutines on an inactive object, hence this check.
		if(gameObject.activeSelf && gameObject.activeInHierarchy)
		{
			StartCoroutine(IsVisible(trueOrFalse));
		}
	}
	
	public void InstantLineActive(bool trueOrFalse)
	{
		gameObject.SetActive(trueOrFalse);
		if(trueOrFalse)
		{
			UpdateAlpha(1);
		
			if(lineDotHighlight && gameObject.activeSelf && gameObject.activeInHierarchy)
			{
				StartCoroutine(moveLineDotParticle());
			}
		}
		else
		{
			UpdateAlpha(0);
		}
   }	

	void Start()
	{
		screenWidth = UnityEngine.Screen.width;
		screenHeight = UnityEngine.Screen.height;
		VectorLine.SetCamera3D(CameraManager.MainCamera);
			// This is integer division. A 1080-pixel screen gives 1080 / 129 = 8, so a thickness
			// of 2 draws 16 wide. Screens under 129 pixels tall give a width of 0.
			mWidth = this.thickness * (screenHeight / 129);
		// The highlight dot starts at the last point when useEndPoint is set and at the first
		// point otherwise. With no points it stays unset.
		if(useEndPoint && points.Length > 0) 
		{
			lineStartingDot = points[points.Length-1];
		}
		else if(points.Length > 0)
		{
			lineStartingDot = points[0];
		}
		MakeLine();
		gameObject.SetActive(activeOnStart);
	}
	void Update()
	{
		// ExecuteInEditMode makes Update run in the editor too, so resolution changes are only
		// tracked during play.
		if(UnityEngine.Application.isPlaying)
		{
			if(this.screenWidth != UnityEngine.Screen.width || this.screenHeight != UnityEngine.Screen.height)
			{
				this.screenWidth = UnityEngine.Screen.width;
				this.screenHeight = UnityEngine.Screen.height;
				mWidth = this.thickness * (screenHeight / 129);
				myLine.lineWidth = mWidth;
                myLine.Draw3D();
			}
		}
	}
	
	private void MakeLine()
	{
		if(transform.parent != null)
		{
			// When there is a parent, the line is drawn on the parent's layer, which overrides the
			// inspector's guiLayer.
			guiLayer = transform.parent.gameObject.layer;
		}
		
		VectorLine.vectorLayer3D = guiLayer;
		
		// Any existing child with this name is destroyed first, so the second lookup below finds
		// none and a fresh line is built.
		if (transform.FindChild ("Vector MyLine") != null) 
		{
			DestroyImmediate(transform.FindChild ("Vector MyLine").gameObject);
		}
		
		if(points.Length <= 0)
		{
			return;
		}
        
        LoadPositions();
       
        if (transform.FindChild ("Vector MyLine") == null) 
        {
	        // Snapshot of the settings used to build this line.
	        pointLength = points.Length;
	        mLinePoints = linePoints;
	       
	        mLineType = lineType;
	        mJoins = joins;
            mlineMaterial = lineMaterial;
            mColor = color;
            mThickness = thickness;
        	screenHeight = UnityEngine.Screen.height;
        	screenWidth = UnityEngine.Screen.width;
        	mWidth = this.thickness * (screenHeight / 129);
			myLine = new VectorLine("MyLine", linePoints, color, lineMaterial, mWidth, lineType, joins);
			// Parented so the line object moves with this object and is inactive in the hierarchy
			// whenever this object is.
			myLine.vectorObject.transform.parent = transform;
			if (isTiledTexture) 
			{
				myLine.SetTextureScale (transform, textureScale);
		 	}
			myLine.Draw3D();
        }
	}

	private void LoadPositions()
	{
		Vector3[] loadPoints = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			loadPoints[i] = points[i].position;
		}
		linePoints = loadPoints;
	}
	
	//++++++++++++++++SLOTS UTILITY FUNCTIONS++++++++++++++++
	private void CheckVectorLine()
	{
		if(myLine == null)
		{
			MakeLine();
		}
	}
	
	private void UpdateAlpha(float currentValue)
	{
		// Kept equal to the shown alpha, so a fade restarted on an active line starts from it.
		alphaValue = currentValue;
		Color tempColor = new Color(color.r, color.g, color.b, currentValue);
		myLine.SetColor(tempColor);
	}
	
	private void TweenAlpha(bool isActive)
    {
        float targetValue = isActive? 1.0f : 0.0f;

        // The tween addresses alphaValue by its name. Each step re-applies the value through
        // UpdateAlpha so the line color follows.
        GoTweenConfig config = new GoTweenConfig()
            .floatProp("alphaValue", targetValue)
			.onUpdate(tweenAlphUpdate => 
			{
				UpdateAlpha(alphaValue);
			});
		
		Go.to(this, fadeDuration, config);
	}
		
	private IEnumerator IsVisible(bool isActive)
	{
        this.TweenAlpha(isActive);
		// Waits the same fadeDuration as the tween, so deactivation happens once the fade-out
		// ends.
		yield return new WaitForSeconds(fadeDuration);
		
		if(!isActive)
		{
			gameObject.SetActive(false);
		}
		else
		{
			yield break;
		}
	}
	
	private IEnumerator moveLineDotParticle()
	{
		lineDotHighlight.transform.position = lineStartingDot.position;
		// Moves the dot one unit lower on z than its anchor point.
		lineDotHighlight.transform.position = new Vector3(lineDotHighlight.transform.position.x, lineDotHighlight.transform.position.y, lineDotHighlight.transform.position.z - 1);
		lineDotHighlight.startColor = color;
		yield return 0;
		lineDotHighlight.Play();
	}
}
