/*
 * Adds name text, glow sprites and a tinted glow tween over one reel symbol whenever its sprite
 * changes to a special, non-line symbol, but only when the current level enables special symbol
 * FX. Awake caches the glow tweeners, the starting atlas and the text depth, and picks a jackpot
 * effects atlas by symbol size. OnSymbolChanged swaps atlases for the jackpot symbol, shows only
 * the parts whose sprites exist in the atlas, recolors the glows and replays the text animation
 * from its first frame. SpecialSymbolParticleColor also reads GetSymbolColor to tint particles.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

public class SpecialSymbolAnimation : MonoBehaviour
{
	public ReelSymbol reelSymbol;
	public UISprite symbolSprite;
	public UISprite symbolSpriteGlow;
	public Transform textRoot;
	public UISprite textSprite;
	public UISprite textGlowSprite;
	public UISprite textShadowSprite;
	private TweenColor textGlowSpriteTweener;
	private TweenColor symbolGlowTweener;
	public Animation textAnimation;
	
	/// <summary>
	/// Glow tint for each special symbol kind; Start replaces the inspector values with the level's
	/// colors through SetupCustomMachineColors.
	/// </summary>
	[System.Serializable]
	public class SpecialSymbolColors
	{
		public Color jpGlowColor = new Color(.8f, .8f, .5f);
		public Color boGlowColor = new Color(1, .1f, .1f);
		public Color scGlowColor = new Color(1, .8f, .5f);
		public Color wiGlowColor = new Color(1, .7f, .5f);
	}
	
	public SpecialSymbolColors defaultColors;
	
	public UIAtlas jackpotSpecialSymbolAtlas200x200;
	public UIAtlas jackpotSpecialSymbolAtlas250x200;
	public UIAtlas jackpotSpecialSymbolAtlas200x150;
	private UIAtlas jackpotFXAtlas;
	
	private UIAtlas originalAtlas;
	
	/// <summary>
	/// Holds the last sprite name seen; SetColors uses this starting value when Start runs before
	/// any symbol change.
	/// </summary>
	private string symbolName = "bo";
	
	private float textRootOriginalZ;
	
	void Awake()
	{
		// With FX off, the object is deactivated and nothing below is cached or subscribed.
		if(!LevelManager.CurrentLevel.useSpecialSymbolFX)
		{
			enabled = false;
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		if(reelSymbol)
		{
			this.AddEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged, 1);
		}
		
		textGlowSpriteTweener = textGlowSprite.transform.GetOrAddComponent<TweenColor>();
		symbolGlowTweener = symbolSpriteGlow.transform.GetOrAddComponent<TweenColor>();

		
		// Taken before any swap. ToggleJackpotAtlas returns the text and glow sprites to this
		// atlas, and symbolSprite itself is never moved off it.
		originalAtlas = symbolSprite.atlas;

		// Keeping the original depth makes the jackpot offset absolute: starting from z 0,
		// repeated jackpot changes stay at -200 instead of stacking.
		textRootOriginalZ = textRoot.localPosition.z;
		
		DetectSymbolResolution();
	}
	
	// Use this for initialization
	void Start () 
	{
		if(MonoSingleton<ReelsManager>.Instance == null) { return; }
		transform.localScale = new Vector3(LevelManager.CurrentLevel.symbolScale, LevelManager.CurrentLevel.symbolScale, LevelManager.CurrentLevel.symbolScale);
		
		SetupCustomMachineColors(false);
		SetColors();
	}
	
	public void SetupCustomMachineColors(bool applyNow)
	{
		defaultColors.boGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("bo", defaultColors.boGlowColor);
		defaultColors.wiGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("wi", defaultColors.wiGlowColor);
		defaultColors.scGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("sc", defaultColors.scGlowColor);
		defaultColors.jpGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("jp", defaultColors.jpGlowColor);

		if(applyNow)
		{
			SetColors();
		}
	}
	
	void OnDisable()
	{
		// Rewinds the text to its first frame so it is not left mid-animation when the object is
		// enabled again.
		textAnimation.Stop();
		ResetRewindAnimation();
	}
	
	void OnDestroy()
	{
		if(reelSymbol && reelSymbol.gameObject)
		{
			this.RemoveEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged);
		}
	}
	
	private void OnSymbolChanged(IEventObject aEvent)
	{		
		symbolName = reelSymbol.sprite.spriteName;
		
		// Runs before the sprite lookups below, so for the jackpot symbol those lookups search the
		// jackpot atlas.
		ToggleJackpotAtlas(symbolName == "jp");
		
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsLineSymbol(symbolName))
		{
			SetEffectActive(false);
			return;
		}
		
		// on ThunderBuffalo machines a wild symbol
		// only plays the special name animation
		// during free spins
		bool animate = true;
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo
		&& MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsWild(symbolName)) {
			animate = (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN);
		}
		
		// The text follows animate while both symbol sprites start on; the existence checks below
		// may switch them off again.
		SetEffectActive(animate, true);
		
		// All three lookups use textSprite's atlas, which matches the glow sprites' atlas after
		// the swap above; for symbol wi they look for wi-text, wi-text-glow and wi-symbol-glow.
		bool specialTextExists = textSprite.atlas.GetSprite(symbolName + "-text") != null;
		bool specialGlowTextExists = textSprite.atlas.GetSprite(symbolName + "-text-glow") != null;
		bool specialSymbolGlowExists = textSprite.atlas.GetSprite(symbolName + "-symbol-glow") != null;

		NGUITools.SetActive(textSprite.gameObject, specialTextExists);
		NGUITools.SetActive(textGlowSprite.gameObject, specialGlowTextExists);
		NGUITools.SetActive(textShadowSprite.gameObject, specialGlowTextExists);
		
		NGUITools.SetActive(symbolSpriteGlow.gameObject, specialSymbolGlowExists);	
		NGUITools.SetActive(symbolSprite.gameObject, specialSymbolGlowExists);		// The plain white symbol needs to be activated in the game rather than existing in the scene
			
		// When none of the three sprites exist, names and colors keep their previous values.
		if(!specialTextExists && !specialGlowTextExists && !specialSymbolGlowExists)
		{
			return;
		}
		
		
		// Without animation the text sprites keep their old names, but the symbol and its glow
		// still switch.
		if(animate)
		{
			textSprite.spriteName = symbolName + "-text";
			textSprite.MakePixelPerfect();
			
			textGlowSprite.spriteName = symbolName + "-text-glow";
			textGlowSprite.MakePixelPerfect();
			
			textShadowSprite.spriteName = symbolName + "-text-glow";
		textShadowSprite.MakePixelPerfect();
		}
		symbolSprite.spriteName = symbolName;
		symbolSprite.MakePixelPerfect();
		
		symbolSpriteGlow.spriteName = symbolName + "-symbol-glow";
		symbolSpriteGlow.MakePixelPerfect();
		
		SetColors();
		
		bool isPreHighlighting = MonoSingleton<ReelsManager>.Instance.isPreHighlighting;
		// While the reels pre-highlight, sprites and colors update but the text animation does not
		// start.
		if(animate && !isPreHighlighting)
		{
			ResetRewindAnimation();
			textAnimation.Play();
		}
	}
	
	private void ResetRewindAnimation()
	{
		textRoot.gameObject.SampleAnimation(textAnimation.clip, 0);
	}
	
	private void ToggleJackpotAtlas(bool state)
	{
		const float DEPTH_TO_REMOVE = 200;
		
		textSprite.atlas 		= state ? jackpotFXAtlas : originalAtlas;
		textGlowSprite.atlas 	= state ? jackpotFXAtlas : originalAtlas;
		symbolSpriteGlow.atlas 	= state ? jackpotFXAtlas : originalAtlas;
		
		// move textRoot deeper into the z axis if the symbol is a Jackpot
		// this prevents symbol clipping onto text
		textRoot.localPosition = new Vector3(textRoot.localPosition.x, textRoot.localPosition.y, state ? textRootOriginalZ + -DEPTH_TO_REMOVE : textRootOriginalZ);
	}

	private void SetColors()
	{
		Color color = GetSymbolColor(symbolName);
		// Reset then Play restarts each tween. Only the text glow takes the symbol color as its
		// start; the symbol glow replays with its own settings.
		textGlowSpriteTweener.Reset();
		textGlowSpriteTweener.from = color;
		textGlowSpriteTweener.Play(true);
		
		symbolGlowTweener.Reset();
		symbolGlowTweener.Play(true);
	}
	
	private void DetectSymbolResolution()
	{
		LevelDefinition currentLevel = LevelManager.CurrentLevel;
		
		// Width is tested first, so a 250 by 150 symbol uses the 250x200 atlas; any other size
		// falls back to 200x200.
		if(currentLevel.symbolWidth == 250)
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas250x200;
		}
		else if(currentLevel.symbolHeight == 150)
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas200x150;
		}
		else
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas200x200;
		}
	}
	
	private void SetEffectActive(bool state)
	{
		NGUITools.SetActive(textRoot.gameObject, state);
		NGUITools.SetActive(symbolSprite.gameObject, state);
		NGUITools.SetActive(symbolSpriteGlow.gameObject, state);
	}
	
	/// <summary>
	/// Unlike the one-argument overload, this lets the text root differ from the two symbol
	/// sprites, which always share a state.
	/// </summary>
	private void SetEffectActive(bool textState, bool spriteGlowState)
	{
		NGUITools.SetActive(textRoot.gameObject, textState);
		NGUITools.SetActive(symbolSprite.gameObject, spriteGlowState);
		NGUITools.SetActive(symbolSpriteGlow.gameObject, spriteGlowState);
	}
	
	public Color GetSymbolColor(string symbolName)
	{
		Color color = new Color();
		
		if(symbolName == SlotMachine.SYMBOL_JACKPOT)
		{
			color = defaultColors.jpGlowColor;
		}
		else if(symbolName == SlotMachine.SYMBOL_SPECIAL || symbolName == SlotMachine.SYMBOL_FREESPIN)
		{
			color = defaultColors.boGlowColor;
		}
		else if(symbolName == SlotMachine.SYMBOL_WILD)
		{
			color = defaultColors.wiGlowColor;
		}
		else if(symbolName == SlotMachine.SYMBOL_SCATTER)
		{
			color = defaultColors.scGlowColor;
		}
		else
		{
			color = Color.white;
		}
		
		return color;
	}
}
