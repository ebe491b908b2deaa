/*
 * Swaps a reel symbol's sprite to a new name with a flip. After a short delay it turns 90 degrees
 * about Y, changes the sprite at the edge-on midpoint, then bounces back to its original rotation.
 * A top symbol passes the same swap to the symbol behind it in the reel strip. When the spin was
 * cancelled, the sprite changes at once. After a swap, non-top symbols on Casino machines lock
 * their cell in WinBoxes.
 */
using UnityEngine;

public class AnimatedSwapReelSymbol : MonoBehaviour
{
	public UISprite symbolSprite;
	private Quaternion originalRotation;
	
	public AnimatedSwapReelSymbol.AnimatedSwapStyle specialSymbolType = AnimatedSwapReelSymbol.AnimatedSwapStyle.AnimatedFlipX;
	
	// customizable swap style
	public enum AnimatedSwapStyle {
		AnimatedFlipX
	}
	
	private int reelPosX;
	private int reelPosY;
	private bool isTopSymbol;
	private AnimatedSwapReelSymbol backReelSymbol;
	
	private string swapSymbolTo = string.Empty;

	private AnimatedSwapReelSymbol BackReelSymbol {
		get {
			
			// The back symbol is looked up lazily and cached. It is index 1 of this reel's strip
			// on TheFruit machines, otherwise the row below (reelPosY + 1); it stays null for
			// non-top symbols.
			if(isTopSymbol && backReelSymbol == null) {
				
				Reel2DSymbolsStrip reelStrip = ReelsManager.Instance.reels[reelPosX].GetSymbolStrip();
				ReelSymbol refReelSymbol = reelStrip.GetSymbolByIndex(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.TheFruit ? 1 : reelPosY + 1);
				backReelSymbol = refReelSymbol.GetComponent<AnimatedSwapReelSymbol>();
			}
			return backReelSymbol;
		}
	}
	
	void Awake()
	{
		if (symbolSprite == null) {
			symbolSprite = GetComponent<UISprite>();
		}
		originalRotation = transform.localRotation;
		
	} 
	
	public void SetupReelPos(int posX, int posY, bool topSymbol = false) {
		reelPosX = posX;
		reelPosY = posY;
		isTopSymbol = topSymbol;
	}
	
	public void Play(string newSymbol) {
		
		// The rotation is reset to the one captured in Awake, so a swap that starts mid-flip still
		// begins from the unturned pose.
		transform.localRotation = originalRotation;
		swapSymbolTo = newSymbol;
		
		// take care of the symbol behind in the reels
		if(isTopSymbol) {
			BackReelSymbol.Play(swapSymbolTo);
		}
		
		switch (specialSymbolType) {
		case AnimatedSwapStyle.AnimatedFlipX:
			
			if(!ReelsManager.Instance.spinCancelled){
				Invoke("AnimateSymbolSwapStart", .25f);
			}else{
				SwapImmediate();
			}
			
			break;
		}
				
	}
	
	private void AnimateSymbolSwapStart() {
		Quaternion targetRotation = Quaternion.Euler(originalRotation.eulerAngles + new Vector3(0,90,0));
		TweenRotation tweenRot = TweenRotation.Begin(gameObject, 0.2f, targetRotation);
		// NGUI calls the named method on eventReceiver when the tween ends, which chains into the
		// midpoint step.
		tweenRot.callWhenFinished = "AnimateSymbolSwapMidPoint";
		tweenRot.method = UITweener.Method.EaseIn;
		tweenRot.eventReceiver = gameObject; 
		
	}
	
	private void AnimateSymbolSwapMidPoint() {
		
		symbolSprite.spriteName = swapSymbolTo;
		// The level's symbolScale is applied after MakePixelPerfect resizes the sprite to its
		// pixel size, so the scale does not build up across swaps.
		symbolSprite.MakePixelPerfect();
		symbolSprite.transform.localScale *= LevelManager.CurrentLevel.symbolScale;
		
		Quaternion targetRotation = Quaternion.Euler(originalRotation.eulerAngles + new Vector3(0,0,0));
		TweenRotation tweenRot = TweenRotation.Begin(gameObject, .35f, targetRotation);
		tweenRot.ignoreTimeScale = false;
		tweenRot.method = UITweener.Method.BounceIn;
		tweenRot.callWhenFinished = "AnimateSymbolSwapFinished";
		tweenRot.eventReceiver = gameObject;
		
		TurnOffColorOscilateFX();
	}
	
	private void TurnOffColorOscilateFX() {
		if (isTopSymbol) {
			ReelsManager.Instance.reelFX.Stop (typeof(ReelFX.ReelFXTypeColorOscilate), reelPosX);
		}
	}
	
	private void SwapImmediate() {
		symbolSprite.spriteName = swapSymbolTo;
		symbolSprite.MakePixelPerfect();
		symbolSprite.transform.localScale *= LevelManager.CurrentLevel.symbolScale;
		
		TurnOffColorOscilateFX();
		
		AnimateSymbolSwapFinished();
	}
	
	private void AnimateSymbolSwapFinished() {
		
		if(!isTopSymbol){
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Casino) {
				WinBoxHighlighter winbox = MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(this.reelPosX, this.reelPosY);		
				MonoSingleton<WinBoxes>.Instance.LockSymbol(this.reelPosX, this.reelPosY, true, true, true);
				if(winbox)
					winbox.ShowLocked(true);
			}
		}
	}
}
