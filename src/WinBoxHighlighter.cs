/*
 * Drives the highlight box over one reel cell while wins are shown: it draws a copy of the cell's
 * symbol on top, tints the box with the flashing win's color, plays particle effects and shows a
 * value label. InitializeTopSymbol stores the cell's column and row, and SetupReelPos in Start
 * reads them, so until then both are zero. Winning lines and one non-line win are attached through
 * ConnectLineToWinBox and ConnectNonLineToWinBox. On each color-change notification, UpdateColors
 * compares those attachments with ReelWinCycler's current flashing win and either lights the box
 * or dims it to unlitAlpha. Hide clears the line attachments, while ResetWinProps clears the
 * non-line attachment and stops every effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinBoxHighlighter : MonoBehaviour
{
    /// <summary>
    /// Renamed in CheckHightlightSprite, scaled to the win box size, tinted by SetHighlightColor,
    /// and set to alpha 0 by Hide.
    /// </summary>
    public UISprite highlightSprite;

    /// <summary>
    /// Set by ActivateTopSymbol and cleared by Hide; UpdateColors does nothing while this is false.
    /// </summary>
    private bool showing;

    /// <summary>
    /// While true, DisableTopSymbol ignores non-final calls, so the top symbol stays visible even
    /// when the box is dimmed; any disable that gets through resets it.
    /// </summary>
    private bool stayActive;

    [SerializeField]
    [Header("Symbol Animations")]
	private ReelSymbol topSymbolSprite;
    [SerializeField]
    private TweenScale topSymbolTweener;
	[SerializeField]
	private AnimatedSwapReelSymbol swapReelSymbol;
	[SerializeField]
	private AnimatedSpinReelSymbol spinReelSymbol;

    [Header("Lock Symbol FX")]
    public GameObject lockEffectRoot;
    public bool wasLocked;
    private bool _locked;
    /// <summary>
    /// Every assignment copies the previous value into wasLocked, even when the same value is
    /// assigned again; LockSymbol relies on this to detect an unlocked-to-locked change.
    /// </summary>
    public bool locked { get { return _locked; } set { wasLocked = _locked; _locked = value; } }
    [SerializeField]
    private TextureScrollUV[] synchronizeUVs;
    
    //particle effects
    public enum PARTICLE_EFFECTS
    {
        /// <summary>
        /// GetParticleSystemFromType maps each member to one of the ParticleSystem fields below.
        /// </summary>
        GLIMMERING_OUTLINE,
        GLOW_MIST,
        ARCANE_SPARKS_BURST,
        ARCANE_SPARKS_LINGER,
        FLASHING_RAYS
    }

    [Header("Highlight FX")]
    [SerializeField]
    private WinBoxParticleEffect winBoxParticleEffect;
    [SerializeField]
    private ParticleSystem glimmeringOutLine;
    [SerializeField]
    private ParticleSystem glowMist;
    [SerializeField]
    private ParticleSystem arcaneSparksBurst;
    [SerializeField]
    private ParticleSystem arcaneSparksLinger;
    [SerializeField]
    private ParticleSystem flashingRays;
    /// <summary>
    /// Tinted with the flashing win color and shown only while the box is lit; ActivateTopSymbol
    /// hides it.
    /// </summary>
    [SerializeField]
    private UISprite glowTexture;
    [SerializeField]
    private EasyFontTextMesh easyFontLabel;
    /// <summary>
    /// Positioned from the level's textLocalPos, which moves the label relative to the symbol.
    /// </summary>
    [SerializeField]
    private Transform easyFontLabelOffset;
    [SerializeField]
    private TweenScale labelScaleTween;
    /// <summary>
    /// Set when the label gets a new value and consumed by the next ShowLabel, so the scale pop
    /// plays once per new value.
    /// </summary>
    private bool doTextScaleEffect = false;

    /// <summary>
    /// Column index; it also selects the reel in ReelsManager.reels when the cell is hidden or
    /// shown again.
    /// </summary>
    public int reelPosX {get; private set;}
    public int reelPosY { get; private set; }
    //line connections for the hightlight color
    private List<int> lineConnections = new List<int>();
    /// <summary>
    /// Transparent black until SetHighlightColor or UpdateColors copies a flashing win's color;
    /// dimming lowers only its alpha.
    /// </summary>
    private Color color = new Color(0, 0, 0, 0);
    private bool cycleWithOthers = true;
    public bool CycleWithOthers
    {
        get
        {
        	return cycleWithOthers;
        }
    }
    /// <summary>
    /// -1 means no non-line win is attached; the value is matched against ReelWinCycler's index in
    /// UpdateColors.
    /// </summary>
    private int nonLineReelWinIndex = -1;
    /// <summary>
    /// Symbol name from the last ActivateTopSymbol call, reused by UpdateColors when it reactivates
    /// the symbol without changing the sprite.
    /// </summary>
    private System.String lastItem = System.String.Empty;
    /// <summary>
    /// Added once to the top sprite's depth in InitializeTopSymbol, so the top sprite sorts above
    /// sprites at its original depth.
    /// </summary>
    private const int WIN_BOX_DEPTH_INCREMENT = 1;

    [HideInInspector]
    public Vector3 flyFromPos = Vector3.zero;

    [SerializeField]
    [Tooltip("Alpha value to use when not lit, 0 makes it invisible")]
    private float unlitAlpha = 0.5f;

    private void Awake()
    {
        // Registers for the notification that calls OnWinningLineColorChange, so the box is
        // re-evaluated whenever the flashing win changes.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
    }

    private void Start()
    {
        SetupReelPos();
        CheckHightlightSprite();
        CheckTextOnSymbolSettings();
    }

    private void SetupReelPos()
    {
        if (topSymbolTweener == null)
        {
            topSymbolTweener = topSymbolSprite.gameObject.GetComponent<TweenScale>();
        }

        topSymbolTweener.from = (Vector3.one * LevelManager.CurrentLevel.highlightBurstScale);
        // Reads reelPosX and reelPosY, which still hold zero unless InitializeTopSymbol ran
        // earlier.
        flyFromPos = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, reelPosX, reelPosY + 1);
        if (lockEffectRoot)
        {
            // The lock visual starts hidden and is only shown again by ActivateTopSymbol when
            // locked is true.
            ShowLocked(false);
        }
    }

    public void ConnectLineToWinBox(int line)
    {
        lineConnections.Add(line);
    }

    //non-line reel wins
	public void ConnectNonLineToWinBox(int index, bool mCycleWithOthers)
	{
		// Only one non-line win is kept; a later call replaces the index. With mCycleWithOthers
		// false, UpdateColors leaves this box untouched while another win flashes, unless
		// stayActive is set.
		nonLineReelWinIndex = index;
		cycleWithOthers = mCycleWithOthers;
	}
    
    //activates the symbol being placed over the winning line
    public void ActivateTopSymbol(System.String item, bool setSprite, bool playStartEffect, int reel, int pos, bool playAnimationEffect, bool preHighlight = false)
    {
        // Clears any spin animation left from an earlier activation before the symbol is shown
        // again.
        spinReelSymbol.ClearAnimation();

        NGUITools.SetActive(topSymbolSprite.gameObject, true);
        // Uses the current flashing win's color when ReelWinCycler has any wins; otherwise it
        // keeps the last color.
        SetHighlightColor();
        
        if (setSprite)
        {
            // Resetting the scale and then snapping the tweener to its end scale makes an
            // activation without the start effect appear at full size.
            topSymbolSprite.transform.localScale = new Vector3(1, 1, 1);
            SetTopSprite(item);

            topSymbolTweener.transform.localScale = topSymbolTweener.to;
        }
        
        if (playStartEffect)
        {
            // Restarting the tween makes the symbol scale from highlightBurstScale toward the
            // tween's end scale on every start effect.
            topSymbolTweener.Reset();
            topSymbolTweener.Play();

            if (preHighlight)
            {
                // A pre-highlight plays only one non-looping mist and skips the effects for each
                // symbol type.
                PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
            }
            else if(!SlotsEngine.Instance.machine.IsLineSymbol(item))
            {
                // Each special symbol gets its own mix of effects; the looping ones keep playing
                // until StopEffect or StopAllEffectTypes. A non-line symbol that matches none of
                // these names gets only the scale tween.
                if (item == SlotMachine.SYMBOL_SCATTER)
                {
                    PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
                    PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, true);
                    ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);
                    PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
                }
                
                if (item == SlotMachine.SYMBOL_WILD)
                {
                    PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, true);
                    ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);
                    // The looping mist on a wild is skipped when the level uses special symbol FX.
                    if(!LevelManager.CurrentLevel.useSpecialSymbolFX)
                    {
                        PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
                    }
                }
                
                if (item == SlotMachine.SYMBOL_MINIGAME)
                {
                    PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, false);
                    PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
                    PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, false);
                    PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
                }

                if (item == SlotMachine.SYMBOL_FREESPIN)
                {
                    PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
                    PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, true);
                    PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);

                    if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
                    {
                        SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.reels.meltyReelSpecialSymbolSound, "UI");
                    }
                }

                if (item == SlotMachine.SYMBOL_JACKPOT)
                {
                    PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, false);
                    ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);
                    PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, true);
                    PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
                }
            }
            else
            {
                // Line symbols get only one-shot effects, and the outline is stopped so a looping
                // outline from an earlier special symbol does not carry over.
                PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
                PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, false);
                PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, false);
                PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
                StopEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE);
            }
        }
        // Always hidden here; UpdateColors shows it again right after reactivating when the box is
        // lit.
        HideGlowTexture();

        // A null result skips the non-line label.
        ReelWinProperties reelWinProp = MonoSingleton<ReelWinCycler>.Instance.GetReelWinPropertyByIndex(nonLineReelWinIndex);
        if (reelWinProp != null)
        {
            // The non-line value is shown now only during auto-spin, on a spin type other than
            // NORMAL, or when the machine's NextToken is not NONE; otherwise the label waits for
            // UpdateColors.
            if (ButtonAutoSpin.Instance.autoSpinActive || SlotsEngine.Instance.machine.spinType != SlotMachine.SpinType.NORMAL || SlotsEngine.Instance.machine.NextToken() != RNGRigging.Token.NONE)
            {
                SetValue(reelWinProp);
                ShowLabel();
            }
        }

        // The XP symbol shows the rounded Economy.rubyPerSymbol value in abbreviated form.
        if (topSymbolSprite.sprite.spriteName == SlotMachine.SYMBOL_XP)
        {
            SetValue(System.Math.Round(Economy.rubyPerSymbol), true);
            ShowLabel();
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo &&
            topSymbolSprite.sprite.spriteName == SlotMachine.SYMBOL_WILD)
        {
            // A normal spin clears a ThunderBuffalo wild's label; other spin types force the pop
            // and show the existing text.
            if (SlotsEngine.Instance.machine.spinType == SlotMachine.SpinType.NORMAL)
            {
                SetValue(System.String.Empty);
            }
            else
            {
                doTextScaleEffect = true;
                ShowLabel();
            }
        }

        // Stored before the animations so UpdateColors can reactivate with the same symbol.
        lastItem = item;
        if(playAnimationEffect)
        {
            if (item == SlotMachine.SYMBOL_FREESPIN)
            {
                if(SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FiveStar)
                {
                    DoSwapAnimation(SlotMachine.SYMBOL_WILD);
                }

                if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.TheFruit)
                {
                    TheFruitSlotMachine m = SlotsEngine.Instance.machine as TheFruitSlotMachine;
                    // Swaps to the symbol TheFruit machine reports at this box's own cell, using
                    // reelPosX and reelPosY rather than the reel and pos arguments.
                    DoSwapAnimation(m.GetSymbol(reelPosX, reelPosY));
                }
            }

            if(item == SlotMachine.SYMBOL_MINIGAME)
            {
                // The FortunateWheel spin animation plays only when the minigame hit has a
                // positive credit value.
                if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FortunateWheel && 
                    SlotsEngine.Instance.machine.minigameHitCreditValue > 0)
                {
                    DoSpinAnimation();
                }
            }
        }

        if (lockEffectRoot)
        {
            // Brings the lock visual into line with the locked flag on every activation.
            ShowLocked(locked);
        }
        showing = true;
        // The reel and pos arguments pick the cell hidden here, while DisableTopSymbol shows the
        // cell at reelPosX and reelPosY again; UpdateColors and LockSymbol pass the box's own
        // coordinates.
        MonoSingleton<ReelsManager>.Instance.reels[reel].GetSymbolStrip().HideSymbol(pos); //needed to keep the symbol from peeking out in some cases.
    }

    public void DoSwapAnimation(string symbol)
    {
        swapReelSymbol.Play(symbol);
    }

    public void DoSpinAnimation()
    {
        spinReelSymbol.Play();
    }

    public void DisableTopSymbol(bool finalClear)
    {
        // Non-final calls are ignored while stayActive is set; a finalClear call always goes
        // through and resets the flag.
        if (stayActive && !finalClear)
        {
            return;
        }

        stayActive = false;
        MonoSingleton<ReelsManager>.Instance.reels[reelPosX].GetSymbolStrip().ShowSymbol(reelPosY); //needed to keep the symbol from peeking out in some cases.
        NGUITools.SetActive(topSymbolSprite.gameObject, false);
    }
    
    public void SwapTopSprite(string spriteName)
    {
        SetTopSprite(spriteName);
    }

    private void SetTopSprite(string spriteName)
    {
        topSymbolSprite.SetSprite(spriteName);
        // After setting the sprite, the label object is active only when its Text is null or
        // empty.
        if (easyFontLabel)
        {
            NGUITools.SetActive(easyFontLabel.gameObject, System.String.IsNullOrEmpty(easyFontLabel.Text));
        }
    }

    private void CheckHightlightSprite()
    {
        // TheFruit uses the circle without glow, and every other machine type uses the glowing
        // one.
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.TheFruit)
            highlightSprite.spriteName = "WinHighlightCircle_noGlow";
        else
            highlightSprite.spriteName = "WinHighlightCircle";

        // The lock effect is sized to the scaled symbol, while the box is sized by its own scales,
        // e.g. symbolWidth 100 with winBoxWidthScale 1.2 gives a box 120 wide.
        Vector3 symbolScale = new Vector3(
            LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale,
            LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.symbolScale,
            1f);
        Vector3 winBoxScale = new Vector3(
            LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.winBoxWidthScale,
            LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.winBoxHeightScale,
            1f);

        highlightSprite.transform.localScale = winBoxScale;
        winBoxParticleEffect.transform.localScale = winBoxScale;
        
        if (lockEffectRoot)
        {
            lockEffectRoot.transform.localScale = symbolScale;
        }
    }

    private void CheckTextOnSymbolSettings()
    {
        // Copies the label's position, fill style and top, bottom and outline colors from the
        // current level.
        easyFontLabelOffset.localPosition = LevelManager.CurrentLevel.textLocalPos;
        easyFontLabel.FillColorStyle = LevelManager.CurrentLevel.fillColorStyle;
        easyFontLabel.FontColorTop = LevelManager.CurrentLevel.textColor;
        easyFontLabel.FontColorBottom = LevelManager.CurrentLevel.textColorBottom;
        easyFontLabel.OutlineColor = LevelManager.CurrentLevel.textOutlineColor;
    }

    public void InitializeTopSymbol(int posX, int posY)
    {
        reelPosX = posX;
        reelPosY = posY;

        // The top symbol starts hidden until ActivateTopSymbol; each call to this method adds the
        // depth increment again.
        NGUITools.SetActive(topSymbolSprite.gameObject, false);
        if (!topSymbolSprite)
        {
            Debug.LogError("could not find ReelSymbol attached to winboxhighlighter " + this.gameObject.name, this.gameObject);
        }
        else
        {
            topSymbolSprite.sprite.depth += WIN_BOX_DEPTH_INCREMENT;
        }

        if(!swapReelSymbol)
        {
            Debug.LogWarning("could not find 'animatedReelSymbol' for winboxhighlighter");
        }
        else
        {
            // The swap and spin animators get the same cell coordinates so they play over this
            // box's cell.
            swapReelSymbol.SetupReelPos(reelPosX, reelPosY);
        }

        if (spinReelSymbol)
        {
            spinReelSymbol.SetupReelPos(reelPosX, reelPosY);
        }

        // The box particle effect starts switched off.
        PlayWinBoxParticleEffect(false);
    }

    public void OnWinningLineColorChange(Notification notification)
    {
        UpdateColors();
    }

    public void UpdateColors()
    {
        if (showing == true)
        {
            ReelWinProperties flashingWin = MonoSingleton<ReelWinCycler>.Instance.GetCurrentFlashingWin;
            int reelWinPropIndex = MonoSingleton<ReelWinCycler>.Instance.GetReelWinPropIndex(flashingWin);

            if (lineConnections.Contains(flashingWin.lineNumber) || nonLineReelWinIndex == reelWinPropIndex)
            {
                color = flashingWin.highlightColor;
                // A zero-duration color tween tints the box at once.
                TweenColor.Begin(this.gameObject, 0, color);

				ModifyEffectColor(WinBoxHighlighter.PARTICLE_EFFECTS.GLIMMERING_OUTLINE, color, true);
                PlayWinBoxParticleEffect(true);
                // Reactivates with lastItem without changing the sprite or replaying start
                // effects, which restores the top symbol if it was dimmed away.
                ActivateTopSymbol(lastItem, false, false, reelPosX, reelPosY, false);
                ShowGlowTexture(color);
                
                // The value label is shown only for this box's own non-line win and only when that
                // win has a display value; on FortunateWheel it appears after 0.25 seconds.
                if (nonLineReelWinIndex == reelWinPropIndex && !flashingWin.isDisplayValueEmpty())
                {
                    SetValue(flashingWin);
                    
                    if (SlotsEngine.Instance.machine.type != SlotMachine.MachineType.FortunateWheel)
                    {
                        ShowLabel();
                    }
                    else
                    {
                        ShowLabel(0.25f);
                    }
                }
                else
                {
                    HideLabel();
                }
            }
            else if (cycleWithOthers || stayActive)
            {
                // Only alpha changes, e.g. color (1, 0, 0, 1) with unlitAlpha 0.5 tweens to (1, 0,
                // 0, 0.5).
                color.a = unlitAlpha;
                TweenColor.Begin(this.gameObject, 0, new Color(color.r, color.g, color.b, unlitAlpha));
                PlayWinBoxParticleEffect(false);
                HideGlowTexture();
                // With stayActive set, this returns early, so the dimmed box still shows its
                // symbol.
                DisableTopSymbol(false);
                HideLabel();
            }
        }
    }

    private void SetHighlightColor()
    {
        // With no wins in ReelWinCycler, the previous color is kept, which is transparent black at
        // first.
        if (MonoSingleton<ReelWinCycler>.Instance.ReelWinPropCount > 0)
        {
            ReelWinProperties flashingWin = MonoSingleton<ReelWinCycler>.Instance.GetCurrentFlashingWin;
            color = flashingWin.highlightColor;
        }

        highlightSprite.color = color;

        ModifyEffectColor(WinBoxHighlighter.PARTICLE_EFFECTS.GLIMMERING_OUTLINE, color, true);
    }

    public void PlayWinBoxParticleEffect(bool play)
    {
        if (winBoxParticleEffect != null)
        {
            if (play)
            {
                // Mechanical win spin types never switch the effect on, but switching it off is
                // always allowed.
                if (!LinesManager.IsMechanicalWinType(SlotsEngine.Instance.machine.spinType))
                {
                    winBoxParticleEffect.gameObject.SetActive(true);
                }
            }
            else
            {
                winBoxParticleEffect.gameObject.SetActive(false);
            }
        }
    }

    public void Hide()
    {
        // Tweens the box to transparent white over 0.01 seconds, and the tween is then reset when
        // one was returned.
        var tc = TweenColor.Begin(this.gameObject, 0.01f, new Color(1, 1, 1, 0));
        if (tc)
        {
            tc.Reset();
        }
        highlightSprite.alpha = 0;
        PlayWinBoxParticleEffect(false);
        showing = false;
        // Only line connections are cleared here; the non-line index and cycleWithOthers stay
        // until ResetWinProps.
        lineConnections.Clear();
    }
    
    public void ResetWinProps()
    {
        cycleWithOthers = true;
		nonLineReelWinIndex = -1;
        StopAllEffectTypes();
    }

    public void SetTopSymbolAlwaysActive(bool state)
    {
        stayActive = state;
    }

    public void SetValue(ReelWinProperties reelWinProp)
    {
        // symbolText takes priority over rewardValue whenever it is not empty.
        if (!System.String.IsNullOrEmpty(reelWinProp.symbolText))
        {
            SetValue(reelWinProp.symbolText);
        }
        else
        {
            SetValue(reelWinProp.rewardValue, reelWinProp.abbreviateText);
        }
    }

    public void SetValue(decimal value, bool abbreviate)
	{
		// Zero or negative values clear the text without triggering the scale pop.
		if (value <= 0)
		{
			easyFontLabel.Text = System.String.Empty;
			return;
		}
        doTextScaleEffect = true;
		if (abbreviate)
		{
			System.String str = MetricSystem.Abbreviate(value, 4, false, false, 1000);
			// Spaces are removed from the abbreviated text, and the level can color its last
			// character by metric size.
			easyFontLabel.Text = str.Replace(" ", System.String.Empty);
			if(LevelManager.CurrentLevel.abbreviatedMetricColors)
			{
				Color metricColor = MetricSystem.GetMetricColor(value, 3, true);
				easyFontLabel.SetLastCharacterColor(metricColor);
			}
		}
		else
		{
			// Without abbreviation, the full value is written with Game.numberFormatInt.
			easyFontLabel.Text = value.ToString(Game.numberFormatInt);
		}
	}

    public void SetValue(System.String text)
    {
        if (System.String.IsNullOrEmpty(text))
        {
            easyFontLabel.Text = System.String.Empty;
            return;
        }
        // The pop is armed only when the text actually differs from what is shown.
        if (text != easyFontLabel.Text)
        {
            doTextScaleEffect = true;
        }
        easyFontLabel.Text = text;
    }

    public void HideLabel()
    {
        NGUITools.SetActive(easyFontLabel.gameObject, false);
    }
    public void ShowLabel()
    {
        NGUITools.SetActive(easyFontLabel.gameObject, true);
        if (doTextScaleEffect)
        {
            doTextScaleEffect = false;
            labelScaleTween.Reset();
            labelScaleTween.Play();
        }
    }
    public void ShowLabel(float delay)
    {
        // CancelInvoke drops every pending Invoke on this component, so a newer call replaces an
        // earlier delayed show; a delay of zero or less shows the label at once.
        CancelInvoke();
        if (delay > 0)
        {
            Invoke("ShowLabel", delay);
        }
        else
        {
            ShowLabel();
        }
    }

    public void SetTweenScaleFrom(Vector3 scaleVector)
    {
        // Sets the scale the label pop starts from on later plays.
        labelScaleTween.from = scaleVector;
    }

    ParticleSystem GetParticleSystemFromType(PARTICLE_EFFECTS effectType)
    {
        // Stays null for a type with no case below, or when the matching field is unassigned.
        ParticleSystem targetParticleSystem = null;

        switch (effectType)
        {
            case PARTICLE_EFFECTS.GLIMMERING_OUTLINE:
                targetParticleSystem = glimmeringOutLine;
                break;
            case PARTICLE_EFFECTS.GLOW_MIST:
                targetParticleSystem = glowMist;
                break;
            case PARTICLE_EFFECTS.ARCANE_SPARKS_BURST:
                targetParticleSystem = arcaneSparksBurst;
                break;
            case PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER:
                targetParticleSystem = arcaneSparksLinger;
                break;
            case PARTICLE_EFFECTS.FLASHING_RAYS:
                targetParticleSystem = flashingRays;
                break;
        }
        return targetParticleSystem;
    }

    void ToggleParticleSystem(PARTICLE_EFFECTS effectType, bool isPlaying, bool isLooping = false, bool includeChildren = false)
    {
        ParticleSystem targetParticleSystem = GetParticleSystemFromType(effectType);

        // Effects without an assigned system are silently ignored.
        if (targetParticleSystem == null)
            return;

        if (!isPlaying)
        {
            targetParticleSystem.Stop(includeChildren);
        }
        else
        {
            // The loop flag is rewritten before every Play, so the same system can loop on one
            // call and play once on the next.
            targetParticleSystem.loop = isLooping;
            targetParticleSystem.Play(includeChildren);
        }
    }

    public void PlayEffect(PARTICLE_EFFECTS effectType, bool isLooping, bool includeChildren = false)
    {
        ToggleParticleSystem(effectType, true, isLooping, includeChildren);
    }

    public void StopEffect(PARTICLE_EFFECTS effectType, bool includeChildren = false)
    {
        ToggleParticleSystem(effectType, false, false, includeChildren);
    }

    public void StopAllEffectTypes()
    {
        // Stops all five effect types, including their child systems.
        ToggleParticleSystem(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false, false, true);
        ToggleParticleSystem(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, false, false, true);
        ToggleParticleSystem(PARTICLE_EFFECTS.FLASHING_RAYS, false, false, true);
        ToggleParticleSystem(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, false, false, true);
        ToggleParticleSystem(PARTICLE_EFFECTS.GLOW_MIST, false, false, true);
    }

    public void ModifyEffectColor(PARTICLE_EFFECTS effectType, Color startColor, bool preserveAlpha = false)
    {
        ParticleSystem targetSystem = GetParticleSystemFromType(effectType);

        if (!preserveAlpha)
        {
            targetSystem.startColor = startColor;
        }
        else //because the targetSystem has the proper alpha values we just need to grab the RGB values.
        {
            // Keeps the alpha already set on the system and takes only the RGB values from
            // startColor.
            targetSystem.startColor = new Color(startColor.r, startColor.g, startColor.b, targetSystem.startColor.a);
        }
    }

    public void ShowGlowTexture(Color glowColor)
    {
        glowTexture.color = glowColor;
        NGUITools.SetActive(glowTexture.gameObject, true);
    }
    public void HideGlowTexture()
    {
        NGUITools.SetActive(glowTexture.gameObject, false);
    }

    public void LockSymbol(bool lockSymbol, bool forceLock = false, bool dontShowEffect = false)
    {
        // Returns unless the state changes or forceLock is set.
        if (locked == lockSymbol && !forceLock)
        {
            return;
        }

        locked = lockSymbol;

        if (locked)
        {
            // The start effect plays only on a change from unlocked to locked; a forced lock of an
            // already locked box reactivates it without effects. Unlocking only changes the flag,
            // and the lock visual follows on the next ActivateTopSymbol or HideLock.
            bool showEffect = locked && !wasLocked;
            if (dontShowEffect) showEffect = false;
            ActivateTopSymbol(SlotsEngine.Instance.machine.GetSymbol(reelPosX, reelPosY), true, showEffect, reelPosX, reelPosY, showEffect);
        }
    }

    public void HideLock()
    {
        // Boxes without a lock effect root keep their locked flag unchanged.
        if (lockEffectRoot)
        {
            ShowLocked(false);
            locked = false;
        }
    }

    public void ShowLocked(bool state)
    {
        NGUITools.SetActive(lockEffectRoot, state);
    }

    public void SynchronizeEffect()
    {
        for (int i = 0; i < synchronizeUVs.Length; i++)
        {
            synchronizeUVs[i].SynchronizeUVs();
        }
    }
}
