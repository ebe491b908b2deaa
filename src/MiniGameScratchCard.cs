/*
 * Runs one scratch card: a background texture with a writable copy of a scratch-layer texture over
 * it, whose pixels turn transparent where the player drags. While the primary button is held,
 * Update turns the last touch into scratch-layer pixel coordinates. The first touch inside the
 * card only charges it and makes the owning MiniScratchController draw the round; later frames
 * erase a disc through ScratchPoint, clearPix and clearPixelAt. Clearing pixels inside eight small
 * zones counts each zone once, and the eighth zone asks the controller to finish the card. gC must
 * be set before generateCard, which must run before the first Update.
 */
using UnityEngine;

public class MiniGameScratchCard : MonoBehaviour {
	
	/// <summary>
	/// Brush radius in scratch-layer pixels. ScratchPoint scales it up by screen height and
	/// clearPix scales it back down, so the cleared disc stays about this size on any screen.
	/// </summary>
	private const int _TOUCHSIZE = 14;
	
	UITexture _tex;
	/// <summary>
	/// Instantiated copy of the scratch-layer texture; only this copy is erased. Its size is cached
	/// in the next two fields.
	/// </summary>
	Texture2D _TextureF;
	int _scratchWidth;
	int _scratchHeight;

	int _noOfCardsRevealed = 0;
	/// <summary>
	/// Which reveal zones (row, column) have been hit; _noOfCardsRevealed counts the true entries.
	/// </summary>
	bool[,] _isRevealed;

	Vector3 _prevMousePos;
	Vector3 _localPoint;
	Vector2 _offset;
	public Vector3 mouseDragStartPos;
	public string BGName;
	
	public MiniScratchController gC;

	bool _isScratched;
	bool _isCharged;
	bool _ISCount;
	
	GameObject _scratchAreaGO;

	public bool _isInstantScratch;
	public bool scratchLocked;
	public bool isWaitingForSwipe;
	public bool resetPrevMousePos;
	public bool changeCardEnable;
	public bool isSwipeRight;

	public Vector3 dispVec;

	public Camera gameScreenCamera;
	
	void Start () {
		gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	void Awake() {
		_noOfCardsRevealed = 0;
		_isScratched = false;
		_isCharged = false;
		_isInstantScratch = false;
		_ISCount = false;
		scratchLocked = true;
		isWaitingForSwipe = false;
		resetPrevMousePos = false;
		changeCardEnable = true;
		isSwipeRight = true;
		
		dispVec = new Vector3(1f, 0, 0);

		_isRevealed = new bool[2, 4];
		for (int i = 0; i < 2; ++i) {
			for (int j = 0; j < 4; ++j) {
				_isRevealed[i, j] = false;
			}
		}
	}
	
	/// <summary>
	/// The background goes at z -50 and the scratch layer at z -55, each scaled to its texture
	/// size. The scratch layer's pivot is bottom-left, so local coordinates measured from that
	/// corner line up with texture pixel coordinates, whose origin is also bottom-left. The
	/// controller must hold textures named both name and name + "_scratch_layer".
	/// </summary>
	public void generateCard(Vector2 posOffset, Camera gsCamera, string name = "paradise_island") {
		_offset = posOffset;
		BGName = name;
		UITexture tex = NGUITools.AddWidget<UITexture>(gameObject);
		tex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		tex.material.mainTexture = gC.GetCardTexture(name);
		tex.transform.localPosition =  new Vector3(0, 0, -50);
		tex.transform.localScale = new Vector3(tex.material.mainTexture.width, tex.material.mainTexture.height, 1f);

		_tex = NGUITools.AddWidget<UITexture>(gameObject);
		_tex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		_tex.material.mainTexture = gC.GetCardTexture(name + "_scratch_layer");
		// Instantiate creates a separate Texture2D, so the SetPixel calls change only this card's
		// copy.
		_TextureF = Instantiate(_tex.material.mainTexture) as Texture2D;

		_scratchWidth = _TextureF.width;
		_scratchHeight = _TextureF.height;

		_tex.material.mainTexture = _TextureF;
		_tex.transform.localPosition = new Vector3(_offset.x, _offset.y, -55);
		_tex.transform.localScale = new Vector3(_scratchWidth, _scratchHeight, 1f);
		_tex.pivot = UIWidget.Pivot.BottomLeft;
		_scratchAreaGO = _tex.gameObject;

		gameScreenCamera = gsCamera;
	}

	/// <summary>
	/// Gives the next card a fresh scratch layer and sets the reveal grid and flags back to their
	/// Awake values. The previous copy is destroyed before the new one is made. The width and
	/// height cached by generateCard are reused.
	/// </summary>
	public void reinitCard() {
		if (_TextureF != null) Destroy(_TextureF);
		_tex.material.mainTexture = gC.GetCardTexture(BGName + "_scratch_layer");
		_TextureF = Instantiate(_tex.material.mainTexture) as Texture2D;

		_tex.material.mainTexture = _TextureF;
		_tex.pivot = UIWidget.Pivot.Center;
		_tex.transform.localPosition = new Vector3(_offset.x, _offset.y, -55);
		_tex.transform.localScale = new Vector3(_scratchWidth, _scratchHeight, 1f);
		_tex.pivot = UIWidget.Pivot.BottomLeft;
		_scratchAreaGO = _tex.gameObject;

		_noOfCardsRevealed = 0;
		for (int i = 0; i < 2; ++i) {
			for (int j = 0; j < 4; ++j) {
				_isRevealed[i, j] = false;
			}
		}
		_isScratched = false;
		_isCharged = false;
		_isInstantScratch = false;
		_ISCount = false;
		scratchLocked = true;
	}
	
	public bool isCharged {
		get {
			return _isCharged;
		}
		set {
			_isCharged = value;
		}
	}
	
	public void instantScratch() {
		if (!_ISCount) {
			_ISCount = true;
		}
	}

	/// <summary>
	/// Clears every pixel in one SetPixels call rather than through clearPixelAt, so no reveal zone
	/// is counted and HandleReveal cannot call back into the controller.
	/// </summary>
	public void scratchFullCard() {
		Color[] clearPixels = new Color[_TextureF.width * _TextureF.height];
		for (int i = 0; i < clearPixels.Length; i++) {
			clearPixels[i] = new Color(0, 0, 0, 0);
		}
		
		_TextureF.SetPixels(0, 0, _TextureF.width, _TextureF.height, clearPixels);
		_TextureF.Apply();
		
		if (!_isScratched) _isScratched = true;
		_isInstantScratch = true;
		gC.playScratchSound();
	}


	/// <summary>
	/// Erases a filled disc around _localPoint, which Update has already converted. At a screen
	/// height of 892, ts = floor(14 * 892 / 446) = 28, and only offsets strictly closer than ts are
	/// cleared. clearPix divides by the same ratio, so the disc spans about 14 texture pixels of
	/// radius. Apply uploads all the changes once, at the end.
	/// </summary>
	void ScratchPoint () {
		
		int ts = _TOUCHSIZE;
		ts = Mathf.FloorToInt(ts*Screen.height/446f);
		// The formula gives 0 or 1 on screens under 64 pixels high.
		if (ts < 2) ts=2;
		float x = _localPoint.x;
		float y = _localPoint.y;
		for( int i = -ts; i <= ts; i++) {
			for( int j = -ts; j <= ts; j++) {
				
				// Calculate the X and Y coordinates for the cicle
				int cx = Mathf.FloorToInt( x )+i;
				int cy = Mathf.FloorToInt( y )+j;
				
				// Find the distance between the center (mouse position) and the X and Y coordinates for the cicle
				float dist = Mathf.Sqrt( Mathf.Pow(i, 2) + Mathf.Pow(j, 2));
				
				// Check if the distance is less than the radius
				if( dist < ts) clearPix(cx, cy);
			}
		}
		
		_TextureF.Apply();
	}
	
	void Scratch() {

		Vector3 drawPos = UICamera.lastTouchPosition;
		Vector3 worldSpot;
		worldSpot = UICamera.mainCamera.ScreenToWorldPoint(drawPos);
		
		Vector3 localSpot = _scratchAreaGO.gameObject.transform.InverseTransformPoint(worldSpot);
		
		localSpot.x *= _scratchWidth;
		localSpot.y *= _scratchHeight;
		
		drawPos = localSpot;
		Vector3 parentScale = gameObject.transform.parent.localScale;
		drawPos.x = drawPos.x / parentScale.x;
		drawPos.y = drawPos.y / parentScale.y;
		
		float scaleFactorX = 0;
		float scaleFactorY = 0;
		
		float ratio = (float)Screen.width / (float)Screen.height;
		if(Screen.width > Screen.height) {
			scaleFactorX = Screen.width / (435f * ratio);
			scaleFactorY = Screen.height / (435f);
		}
		else {
			scaleFactorX = Screen.width / (650f * ratio);
			scaleFactorY = Screen.height / (650f);
		}
		
		drawPos.x *= scaleFactorX;
		drawPos.y *= scaleFactorY;
		
		Vector3 currPos = _prevMousePos;

		int ts = _TOUCHSIZE;
		ts = Mathf.FloorToInt(ts * Screen.height / 446f);
		if (ts < 2) ts = 2;
		
		Vector3 prevPos = drawPos;
		Vector3 nextPos = _prevMousePos;
		if (drawPos.x < _prevMousePos.x) {
			prevPos = _prevMousePos; nextPos = drawPos;
			currPos = drawPos;
		} else if (drawPos.x == _prevMousePos.x) {
			if (drawPos.y < _prevMousePos.y) {
				prevPos = _prevMousePos; nextPos = drawPos;
				currPos = drawPos;
			}
		}
		float m = 0; // Slope between prevPos and Nextpos.
		float b = 0;
		if (drawPos.x != _prevMousePos.x) {
			m = (prevPos.y - nextPos.y) / (prevPos.x - nextPos.x);
			b = prevPos.y - (m * prevPos.x);
		}
		
		if (Mathf.Abs(m) < 1 || m == 0) {
			currPos.x += 1;
			currPos.y = (m * currPos.x) + b;
		} else if (drawPos.x != _prevMousePos.x) {
			if (prevPos.y > nextPos.y) currPos.y += 0.5f;
			else currPos.y -= 0.5f;
			
			if (m != 0) 
				currPos.x = (currPos.y - b) / m;
		} else {
			currPos.y += 0.5f;
		}
		
		Vector2 diff = prevPos - nextPos;
		float len = Mathf.Sqrt(Mathf.Pow(diff.x, 2) + Mathf.Pow(diff.y, 2));
		if (len != 0) diff = diff / len;
		
		bool done = false;		
		while (!done) {
			Vector3 left = Vector3.zero;
			Vector3 right = Vector3.zero;
			for (int k = 0; k < ts; k++) {
				left.x = currPos.x + k * diff.y;
				left.y = currPos.y - k * diff.x;
				
				right.x = currPos.x - k * diff.y;
				right.y = currPos.y + k * diff.x;
				int x = Mathf.FloorToInt(left.x);
				int y = Mathf.FloorToInt(left.y);
				clearPix(x, y);
				
				x = Mathf.FloorToInt(left.x);
				y = Mathf.CeilToInt(left.y);
				clearPix(x, y);
				
				x = Mathf.CeilToInt(left.x);
				y = Mathf.FloorToInt(left.y);
				clearPix(x, y);
				
				x = Mathf.CeilToInt(left.x);
				y = Mathf.CeilToInt(left.y);
				clearPix(x, y);
				
				x = Mathf.FloorToInt(right.x);
				y = Mathf.FloorToInt(right.y);
				clearPix(x, y);
				
				x = Mathf.FloorToInt(right.x);
				y = Mathf.CeilToInt(right.y);
				clearPix(x, y);
				
				x = Mathf.CeilToInt(right.x);
				y = Mathf.FloorToInt(right.y);
				clearPix(x, y);
				
				x = Mathf.CeilToInt(right.x);
				y = Mathf.CeilToInt(right.y);
				clearPix(x, y);
			}
			
			if (Mathf.Abs(m) < 1 || m == 0) {
				currPos.x += 2;
				currPos.y = (m * currPos.x) + b;
				
				if (currPos.x >= prevPos.x)
					done = true;
			} else if (drawPos.x != _prevMousePos.x) {
				if (prevPos.y > nextPos.y) currPos.y += 2;
				else currPos.y -= 2;
				
				if (m != 0) currPos.x = (currPos.y - b) / m;
				
				if (prevPos.y > nextPos.y) {
					if (currPos.y > prevPos.y) {
						done = true;
					}
				} else {
					if (currPos.y < prevPos.y) {
						done = true;
					}
				}
			} else {
				currPos.y += 2;
				
				if (currPos.y >= prevPos.y)
					done = true;
			}
		}
	}
	
	/// <summary>
	/// Maps an input point to a texture pixel by the inverse of the brush scaling: at a height of
	/// 892, X = 100 gives ceil(100 * 446 / 892) = 50. On screens under 450 pixels high, one input
	/// step maps to about one texture pixel or more. The neighbours reached by each floor and
	/// ceiling combination are therefore cleared too, so adjacent points leave no gaps.
	/// </summary>
	void clearPix(int X, int Y) {
		int xx = Mathf.CeilToInt(X * 446f / Screen.height);
		int yy = Mathf.CeilToInt(Y * 446f / Screen.height);
		
		clearPixelAt(xx, yy);
		
		if(Screen.height < 450) {
			clearPixelAt(xx + 1, yy + 1);
			clearPixelAt(xx + 1, yy);
			clearPixelAt(xx, yy + 1);
			
			xx = Mathf.FloorToInt(X * 446f / Screen.height);
			yy = Mathf.FloorToInt(Y * 446f / Screen.height);
			clearPixelAt(xx, yy);
			clearPixelAt(xx - 1, yy - 1);
			clearPixelAt(xx - 1, yy);
			clearPixelAt(xx, yy - 1);
			
			xx = Mathf.CeilToInt(X * 446f / Screen.height);
			yy = Mathf.FloorToInt(Y * 446f / Screen.height);
			clearPixelAt(xx, yy);
			clearPixelAt(xx + 1, yy - 1);
			clearPixelAt(xx + 1, yy);
			clearPixelAt(xx, yy - 1);
			
			xx = Mathf.FloorToInt(X * 446f / Screen.height);
			yy = Mathf.CeilToInt(Y * 446f / Screen.height);
			clearPixelAt(xx, yy);
			clearPixelAt(xx - 1, yy + 1);
			clearPixelAt(xx - 1, yy);
			clearPixelAt(xx, yy + 1);
		}
	}
	
	/// <summary>
	/// Column 0 and row 0 are excluded along with the far edges. An already transparent pixel does
	/// nothing, so each pixel is counted once. A newly cleared pixel in rows 29–31 or 99–101 and
	/// columns 35–37, 105–107, 175–177 or 245–247 reports that zone.
	/// </summary>
	void clearPixelAt(int X, int Y) {
		if (X > 0 && X < _scratchWidth && Y > 0 && Y < _scratchHeight) {
			Color pix = _TextureF.GetPixel(X, Y);
			if (pix.a != 0) {
				pix.a = 0;
				_TextureF.SetPixel(X, Y, pix);
			
				if (Y > 28 && Y < 32) {
					if (X > 34 && X < 38) HandleReveal(0, 0);
					else if (X > 104 && X < 108) HandleReveal(0, 1);
					else if (X > 174 && X < 178) HandleReveal(0, 2);
					else if (X > 244 && X < 248) HandleReveal(0, 3);
				} else if (Y > 98 && Y < 102) {
					if (X > 34 && X < 38) HandleReveal(1, 0);
					else if (X > 104 && X <108) HandleReveal(1, 1);
					else if (X > 174 && X < 178) HandleReveal(1, 2);
					else if (X > 244 && X < 248) HandleReveal(1, 3);
				}
			}
		}
	}
	
	/// <summary>
	/// Repeat hits on a revealed zone change nothing. The eighth distinct zone finishes the card
	/// through onInstantScratch.
	/// </summary>
	void HandleReveal(int X, int Y) {
		Debug.Log("Handle Reveal: " + X + ", " + Y);
		if (!_isRevealed[X, Y]) {
			_noOfCardsRevealed++;
		
			if (_noOfCardsRevealed == 8) {
				gC.onInstantScratch();
			}
			_isRevealed[X, Y] = true;
		}
	}
	
	/// <summary>
	/// For each frame the button is down, this chain runs: screen to world, world to the scratch
	/// widget's local space, then multiplied by the texture size. The widget is scaled to that
	/// size, so local units are fractions of it. The result is then divided by the parent's scale
	/// and multiplied by the screen factors.
	/// </summary>
	void Update () {
		scratchLocked = false;
		if (!scratchLocked && (Input.GetMouseButton (0)  )) {
			_localPoint = UICamera.lastTouchPosition;
			Vector3 worldSpot = UICamera.mainCamera.ScreenToWorldPoint(_localPoint);
			
			Vector3 localSpot = _scratchAreaGO.gameObject.transform.InverseTransformPoint(worldSpot);
			localSpot.x *= _scratchWidth;
			localSpot.y *= _scratchHeight;
			_localPoint = localSpot;
			Vector3 parentScale = gameObject.transform.parent.localScale;
			_localPoint.x = _localPoint.x / parentScale.x;
			_localPoint.y = _localPoint.y / parentScale.y;
			
			float scaleFactorX = 0;
			float scaleFactorY = 0;
			
			// The two factors are always equal: Screen.width / (435 * width / height) reduces to
			// Screen.height / 435. For example, both are 1 on an 870 by 435 screen. Portrait uses
			// 650 instead of 435.
			float ratio = (float)Screen.width / (float)Screen.height;
			if(Screen.width > Screen.height) {
				scaleFactorX = Screen.width / (435f * ratio);
				scaleFactorY = Screen.height / (435f);
			}
			else {
				scaleFactorX = Screen.width / (650f * ratio);
				scaleFactorY = Screen.height / (650f);
			}
			_localPoint.x *= scaleFactorX;
			_localPoint.y *= scaleFactorY;
			
			if (_isCharged) {
				if (!_isScratched) _isScratched = true;
				ScratchPoint();

				Vector3 maxScale = new Vector3(0, 0, 0);
				maxScale.x = (_scratchWidth / parentScale.x) * scaleFactorX;
				maxScale.y = (_scratchHeight / parentScale.y) * scaleFactorY;
				
				if (_localPoint.x >= 0 && _localPoint.x <= maxScale.x && _localPoint.y >= 0 && _localPoint.y <= maxScale.y)
					gC.playScratchSound();
			} else {
				// The first press inside the bounds charges the card and has the controller draw
				// the result and fill the labels. It erases nothing; scratching starts on the next
				// held frame.
				Vector3 maxScale = new Vector3(0, 0, 0);
				maxScale.x = (_scratchWidth / parentScale.x) * scaleFactorX;
				maxScale.y = (_scratchHeight / parentScale.y) * scaleFactorY;

				if (_localPoint.x >= 0 && _localPoint.x <= maxScale.x && _localPoint.y >= 0 && _localPoint.y <= maxScale.y) {
					if (!_isScratched) {
						isCharged = true;
						gC.startScratchingCard();
					}
				}
			}
		}
	}
}
