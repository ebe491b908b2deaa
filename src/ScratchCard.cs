/*
 * Runs a scratch-off reward card. SetUpScratcher picks the reward, labels and animation for the
 * card type and puts the card back to its unscratched state. While a touch is held, a coroutine
 * reads the UI raycast hit each frame, turns its texture coordinate into pixels and clears the
 * alpha of a small disk in the scratch layer. Once enough pixels are cleared, or the scratch
 * button is pressed, the matching prize is shown. The reveal animation follows, and after three
 * seconds the close and new-card buttons appear. Closing slides the card away, pays out credits
 * for non-upsell cards and deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScratchCard : MonoBehaviour
{
	/// <summary>
	/// ScratchPoint uses this for two things: as the half-width of the square of offsets it scans
	/// (-300 to 300) and as the limit on squared distance. The cleared disk therefore has a radius
	/// just under the square root of 300, about 17 pixels.
	/// </summary>
	private const int TOUCHSIZE = 300;

	public GameObject[] prizeGroup = new GameObject[3];
	public GameObject[] animationGroup = new GameObject[3];
	public GameObject scratchButton;
	public GameObject newCardButton;
	public GameObject closeButton;

	public UILabel closeButtonLabel;
	public TweenPosition cardTweenPos;

	public ParticleSystem scratchDust;
	public ParticleSystem currencyEmitter;
	public ParticleSystem confettiEmitter;

	public UITexture cardBG;
	public UITexture uiTexture;
	public UILabel rewardLabel;
	public UILabel amountLabel; // extra 10K credits on scratch off
	public UILabel costLabel; // cost to upgrade

	public GameObject instantUpsellButton;
	public GameObject scratcherUpsellWindow;
	public AudioSource audioSource;
	public AudioClip[] scratchSounds;

	public MeshCollider meshCollider;

	/// <summary>
	/// Counts pixels whose alpha went from nonzero to zero since ResetCard. Once it reaches
	/// scratchRevealThreshold, the reveal fires.
	/// </summary>
	private int revealScratchCount;
	private int scratchRevealThreshold;

	private Texture2D textureF;
	private int scratchWidth = 0;
	private int scratchHeight = 0;
	private GameObject scratchAreaGO;
	private bool isDragging;
	/// <summary>
	/// Stops further scratching in the same round from calling HandleReveal again. ResetCard clears
	/// it.
	/// </summary>
	private bool _isRevealed;
	private bool isInitialized;
	private decimal reward;
	private Vector3 prevMousePos = Vector3.zero;
	private Vector3 localPoint = Vector3.zero;
	private float timeStartedScratch;
	/// <summary>
	/// Index into animationGroup for the animation shown after reveal and hidden on close.
	/// SetUpScratcher sets it from 0 to 4 by card type; the default case leaves the previous value.
	/// </summary>
	private int animationIndex;
	ScratchCardType scratchCardType;
	/// <summary>
	/// Init sets this on its first run. While it is true, a touch starts no drag coroutine and
	/// ResetCard skips refilling the scratch layer's alpha.
	/// </summary>
	private bool prohibitScratching = false;

	//for animation values
	public Vector3 cardPivotDestination = new Vector3(0, -41, 0);
	/// <summary>
	/// PlayCloseAnimation tweens from cardPivotDestination to endPosition. CloseWindow then sets
	/// the tween back to startPosition → cardPivotDestination so the next play brings the card in
	/// from above.
	/// </summary>
	private Vector3 startPosition = new Vector3(0f, 991f, 0f);
	private Vector3 endPosition = new Vector3(0f, -1075f, 0f);
	public Color unScratchColor = Color.gray;

	/// <summary>
	/// The two emitters are toggled on every call, so only one is active: currency when the main
	/// currency is Cash, confetti otherwise. The rest runs once behind isInitialized, which keeps
	/// the click handler from being added twice. The scratch layer is an Instantiate copy of the
	/// theme texture, so clearing its pixels leaves the theme's own asset untouched.
	/// </summary>
	void Init()
	{
		NGUITools.SetActive(currencyEmitter.gameObject, App.StoreConfig.CurrencyTheme.mainCurrencyType == StoreCurrencySprites.Cash);
		NGUITools.SetActive(confettiEmitter.gameObject, App.StoreConfig.CurrencyTheme.mainCurrencyType != StoreCurrencySprites.Cash);

		if(isInitialized == false)
		{
			//grab a clone of the mask texture for scratching off of
			cardBG.mainTexture = GameColorTheme.currentGameColorTheme.ScratchCardTexture;
			scratchAreaGO = uiTexture.gameObject;
			uiTexture.mainTexture = UnityEngine.Object.Instantiate(GameColorTheme.currentGameColorTheme.ScratchLayerTexture) as Texture2D;

			prohibitScratching = true;
			meshCollider.enabled = false;

			UIEventListener.Get(instantUpsellButton).onClick += OnClickInstantUpsell;

			isInitialized = true;
		}
	}	

	public void ResetCard()
	{
		// scratchAreaGO is assigned in Init, so Init must have run before this call.
		NGUITools.SetActive(scratchAreaGO, true);
		NGUITools.SetActive(newCardButton, false);
		NGUITools.SetActive(closeButton, false);
		_isRevealed = false;
		revealScratchCount = 0;

		for(int i = 0; i < prizeGroup.Length; ++i)
		{
			NGUITools.SetActive(prizeGroup[i], false);
		}

		// Sets every pixel's alpha back to 1 and uploads it with Apply. This is skipped while
		// scratching is prohibited.
		if(prohibitScratching == false)
		{
			SetAllPixelAlpha(1);
			textureF.Apply();
		}
		NGUITools.SetActive(scratchButton, true);
	}

	public void SetUpScratcher(PurchaseModel purchase, ScratchCardType scratchCardType)
	{		
		// Init comes first because ResetCard relies on scratchAreaGO, which Init assigns.
		Init();
		ResetCard();

		// The close label defaults to "collect"; only the upsell case overrides it below.
		closeButtonLabel.text = Localization.Localize("collect");

		reward = purchase.ScratchCardAmount;
		this.scratchCardType = scratchCardType;

		switch(scratchCardType)
		{
			case ScratchCardType.FREE_CREDITS_10:
					this.rewardLabel.text = "+" + reward.ToString(Game.numberFormatInt);
					this.animationIndex = 0;
					break;

			case ScratchCardType.FREE_CREDITS_25:					
					this.rewardLabel.text = "+" + reward.ToString(Game.numberFormatInt);
				this.animationIndex = 1;
				break;

			case ScratchCardType.FREE_CREDITS_50:					
					this.rewardLabel.text = "+" + reward.ToString(Game.numberFormatInt);
				this.animationIndex = 2;
				break;

			case ScratchCardType.JACKPOT:					
					this.rewardLabel.text = "+" + reward.ToString(Game.numberFormatInt);
				this.animationIndex = 3;
				break;
				
			case ScratchCardType.INSTANT_BONUS_UPSELL:
				this.rewardLabel.text = Localization.Localize("two_for_one");
				// Shows the package credits plus the scratch reward, e.g. 100,000 + 10,000 →
				// 110,000.
				this.amountLabel.text = (purchase.Credits + reward).ToString(Game.numberFormatInt);
				this.costLabel.text = Localization.Localize("for_lower") + " $" + purchase.SalePrice;
				this.animationIndex = 4;
				this.closeButtonLabel.text = Localization.Localize("CONTINUE");
				break;
				
			default:
				// An unknown type zeroes the reward, so RewardAnimateOut adds nothing.
				// animationIndex and the labels keep their earlier values.
				reward = 0;
				break;		
		}
	}
	#region DRAGGING SCRATCH CODE

	void OnTouchDown(GameObject sender, bool isDown)
	{
		// A press sets isDragging and starts a new coroutine. A release clears it, and the
		// coroutine's loop ends on its next frame.
		isDragging = isDown;
		if( isDown && prohibitScratching == false )
			StartCoroutine(ProcessDragging());
	}

	IEnumerator ProcessDragging()
	{
		while ( isDragging )
		{
			ProcessTouch();
			yield return null;
		}
	}

	// for PC or Mac cursor moves
	void ProcessTouch()
	{
		localPoint = UICamera.lastTouchPosition;
		var hit = UICamera.lastHit;
		// textureCoord is the 0–1 UV of the mesh hit, so the meshCollider must be enabled for it
		// to change. Scaling it gives pixel coordinates, e.g. (0.5, 0.25) on a 512×256 layer →
		// (256, 64).
		Vector2 uvCoord = hit.textureCoord;
		uvCoord.x *= scratchWidth;
		uvCoord.y *= scratchHeight;
		ScratchPoint((int)uvCoord.x, (int)uvCoord.y);
		return;
	}
	#endregion

	#region Texture Reveal Functions
	/// <summary>
	/// Reads and writes each pixel one at a time. The caller must call Apply afterwards for the
	/// change to show.
	/// </summary>
	void SetAllPixelAlpha(int alphaValue)
	{
		for(int i = 0; i < scratchWidth; ++i)
		{
			for(int j = 0; j < scratchHeight; ++j)
			{
				Color col = textureF.GetPixel(i, j);
				col.a = alphaValue;
				textureF.SetPixel(i, j, col);
			}
		}
	}
	
	/// <summary>
	/// Clears every point in the disk around the touch. It then calls Apply once per call, not once
	/// per pixel, so there is one texture upload per frame while dragging.
	/// </summary>
	void ScratchPoint( int uvCoordX, int uvCoordY )
	{
		int size = TOUCHSIZE;			
		for(int i = -size; i <= size; ++i)
		{
			for(int j = -size; j <= size; ++j)
			{
				int diffX = uvCoordX + i;
				int diffY = uvCoordY + j;
				var delta = new Vector2(i, j);
				float sqrMagnitude = delta.sqrMagnitude;
				// This compares squared distance with TOUCHSIZE itself, not its square. Offset
				// (12,12) gives 288 and is cleared; (13,12) gives 313 and is not.
				if(sqrMagnitude < size)
				{
					ClampPixels(diffX, diffY);
				}
			}
		}
		textureF.Apply();
	}
	
	
	/// <summary>
	/// Pulls coordinates below 0 up to 0, and coordinates at or above the width or height down to
	/// that value, before clearing.
	/// </summary>
	void ClampPixels(int X, int Y)
	{
		if(X <= 0) X = 0;
		if(X >= scratchWidth) X = scratchWidth;
		
		if(Y <= 0) Y = 0;
		if(Y >= scratchHeight) Y = scratchHeight;
		
		ClearPixelAt(X, Y);
	}
	
	void ClearPixelAt(int X, int Y)
	{
		Color col = textureF.GetPixel(X, Y);
		// Only pixels that are not already transparent count. Scratching the same spot again does
		// not move the counter and plays no dust or sound.
		if(col.a != 0)
		{
			this.PlayScratchDust();
			this.PlayRandomScratchSound();
			col.a = 0f;
			textureF.SetPixel(X, Y, col);

			revealScratchCount++;
			if(!_isRevealed && revealScratchCount >= scratchRevealThreshold)
			{
				this.HandleReveal();
			}
		}
	}
	#endregion

	#region Button/Animation Handling
	/// <summary>
	/// Reached either from the scratch threshold or from the scratch button. Types not listed in
	/// the switch show no prize group but still go on to the completion animation.
	/// </summary>
	void HandleReveal()
	{
		_isRevealed = true;

		NGUITools.SetActive(scratchButton, false);
		NGUITools.SetActive(scratchAreaGO, false);

		switch(scratchCardType)
		{
			case ScratchCardType.FREE_CREDITS_10:
				NGUITools.SetActive(prizeGroup[0], true); 
				break;

			case ScratchCardType.FREE_CREDITS_25:
				NGUITools.SetActive(prizeGroup[1], true);
				break;

			case ScratchCardType.FREE_CREDITS_50:
				NGUITools.SetActive(prizeGroup[2], true);
				break;

			case ScratchCardType.JACKPOT:
				NGUITools.SetActive(prizeGroup[3], true);
				break;

			case ScratchCardType.INSTANT_BONUS_UPSELL:
				NGUITools.SetActive(prizeGroup[4], true); 
				break;
		}

		OnCompleteReveal();
	}

	void OnCompleteReveal()
	{
		StartCoroutine(yieldOnComplete());
	}

	IEnumerator yieldOnComplete()
	{
		// Unused assets are unloaded, and one frame ends, before the animation for animationIndex
		// is shown.
		Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
		
		NGUITools.SetActive(animationGroup[animationIndex], true);
		yield return new WaitForSeconds(3f);
		TurnOnCloseButton();
	}
	
	/// <summary>
	/// Closes without crediting anything.
	/// </summary>
	void NoRewardAnimateOut()
	{
		PlayCloseAnimation();
		ScratchCardHandler.Instance.Clear();
	}

	/// <summary>
	/// Pays out the reward as usual, then adds the upsell window to the store's window manager.
	/// </summary>
	void RewarAndNewScratchCard()
	{
		RewardAnimateOut();
		StoreWindowManager.Instance.Add(scratcherUpsellWindow);
	}
	
	void RewardAnimateOut()
	{
		PlayCloseAnimation();

		// Upsell cards credit nothing here. OnClickInstantUpsell passes their reward to
		// PurchaseCurrentUpsell instead.
		if(scratchCardType != ScratchCardType.INSTANT_BONUS_UPSELL)
		{
			App.Player.AddCredits(reward);
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}

		ScratchCardHandler.Instance.Clear();
	}

	/// <summary>
	/// CancelInvoke drops any CloseWindow still pending, so repeated closes schedule only one.
	/// CloseWindow runs 0.1 s after the tween's delay plus duration; for example, a 0.2 s delay and
	/// 0.5 s duration give 0.8 s.
	/// </summary>
	void PlayCloseAnimation()
	{
		NGUITools.SetActive(closeButton, false);
		NGUITools.SetActive(newCardButton, false);
		NGUITools.SetActive(animationGroup[animationIndex], false);

		cardTweenPos.from = cardPivotDestination;
		cardTweenPos.to = endPosition;			
		cardTweenPos.Reset();
		cardTweenPos.Play(true);

		CancelInvoke();
		Invoke("CloseWindow", (cardTweenPos.duration + cardTweenPos.delay + 0.1f));
	}

	void OnClickScratchButton()
	{
		this.HandleReveal();
	}

	void OnClickInstantUpsell(GameObject sender)
	{
		this.PlayCloseAnimation();
		ScratchCardHandler.Instance.PurchaseCurrentUpsell(reward);
	}

	void CloseWindow()
	{
		// Sets up the entry tween for the next time the card opens, then deactivates the card.
		cardTweenPos.from = startPosition;
		cardTweenPos.to = cardPivotDestination;
		NGUITools.SetActive(gameObject, false);
	}

	void TurnOnCloseButton()
	{
		NGUITools.SetActive(closeButton, true);
		NGUITools.SetActive(newCardButton, true);
	}
	#endregion

	#region Sfx and Vfx
	void PlayRandomScratchSound()
	{
		// Limits scratch sounds to one every 0.42 s, however many pixels clear per frame.
		if(Time.time - this.timeStartedScratch > 0.42f)
		{
			// The int overload's upper bound is exclusive, so only scratchSounds[0] or [1] is
			// played.
			int rnd = UnityEngine.Random.Range(0, 2);
			audioSource.PlayOneShot(scratchSounds[rnd]);
			this.timeStartedScratch = Time.time;
		}
	}
	void PlayScratchDust()
	{
		Vector3 pos = UICamera.lastHit.point;
		// Moves the dust to the hit point but keeps the emitter's own z depth.
		pos.z = scratchDust.transform.position.z;
		scratchDust.transform.position = pos;
		scratchDust.Play();
	}
	#endregion
}
