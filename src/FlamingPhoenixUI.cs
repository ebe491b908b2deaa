/*
 * Drives the main phoenix multiplier visuals on FlamingPhoenix and PhoenixDeluxe machines. Each
 * spin start writes the multiplier label. When the multiplier has changed, rankIndex moves up one
 * step on a rise or resets to -1 on a drop. ModifyEffect turns the rank into a stage that scales
 * flame emission, switches fire effects and pillars, shows one ball sprite, and tints the fire
 * texture and label.
 */
using UnityEngine;

public class FlamingPhoenixUI : MonoBehaviour
{
    [SerializeField]
    private GameObject ballSprite  = null;

    [SerializeField]
    private GameObject ballSprite2 = null;


    [SerializeField]
    private GameObject ballSprite3 = null;


    [SerializeField]
    private GameObject ballSprite5 = null;


    [SerializeField]
    private GameObject ballSprite8 = null;
            
    [SerializeField]
    private GameObject fireTextureGrp = null;

    [SerializeField]
    private UITexture fireTexture = null;

    public UILabel multiplierLabel;
    public ParticleSystem flameBody;
    public ParticleSystem flameTail;
    public ParticleSystem flameDetail;
    public ParticleSystem flameBlast;
    public ParticleSystem firePillarL;
    public ParticleSystem firePillarR;

    public Color startColor     = Color.yellow;
    public Color maxColor       = Color.red;
    public Color textStartColor = Color.blue;
    public Color textMaxColor   = Color.cyan;

    public TweenAlpha[] fireFade = new TweenAlpha[2];

    //fire effects
    private float totalRank    = 4.0f;
    /// <summary>
    /// Multiplier from the previous call. It starts at 1.
    /// </summary>
    private decimal cachedMulti = 1m;
    /// <summary>
    /// Number of rises since the last reset, where -1 is the base state.
    /// </summary>
    private int rankIndex      = -1;
    /// <summary>
    /// This and the next three values are used at full strength only at stage 1. At stage 4 each is
    /// divided by 4, so body emission becomes 3.75.
    /// </summary>
    private float bodyEmission = 15.0f;
    private float tailEmission = 70.0f;
    private float detailEmission = 10.0f;
    private float tailSpeed    = 0.87f;
    
    void Awake()
    {
        Initialize();
    }

    //startup events
	void Initialize()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
    }

    void OnSpinStarted()
    {
        //get the machine
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FlamingPhoenix
         || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.PhoenixDeluxe)
        {
            SetMultiplier(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult);
        }
    }
      	
    //set the texts and visual changes
    private void SetMultiplier(decimal mult)
    {
        // The label is refreshed on every call, before the unchanged-multiplier early return.
        multiplierLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult.ToString() + "X";
		if (cachedMulti == mult) return;

        // Any increase advances one rank, and any decrease drops back to the base state.
        if (cachedMulti < mult)
        {
            rankIndex++;
        }
        else
        {
            rankIndex = -1;
        }
        
        cachedMulti = mult;
        // rankIndex -1 gives 4 - (-1) = 5, which exceeds 4 and becomes 0, so the effects go off.
        // Ranks 0 to 3 give stages 4 to 1, and rank 4 gives stage 0.
        float stage = totalRank - rankIndex;
        if (stage > totalRank)
        {
            stage = 0.0f;
        }

        // The index passed for tinting is rankIndex + 1, so it runs from 0 at base to 4 at rank 3.
        ModifyEffect(stage, rankIndex + 1);
    }

    private void ModifyEffect(float stage, float index)
    {
        // Smaller stages mean larger emission. A stage of 0 or below takes the stop branch.
        if (stage > 0.0f)
        {
            flameBody.emissionRate   = this.bodyEmission / stage;
            flameTail.emissionRate   = this.tailEmission / stage;
            flameTail.startSpeed     = this.tailSpeed / stage;
            flameDetail.emissionRate = this.detailEmission / stage;
            
            fireTextureGrp.SetActive(true);
            flameBody.Play(true);
            flameBlast.Play(true);
            // Pillars and the fire fade-in start only at stage 1, which is rankIndex 3.
            if (stage == 1.0f)
                {
                    firePillarL.Play(true);
                    firePillarR.Play(true);
                TweenFireFade(true);
            }
            // The respin sound plays each time the flame effects start.
            PlaySound();
        }
        else
        {
            flameBody.Stop(true);
            firePillarL.Stop(true);
            firePillarR.Stop(true);
            
            TweenFireFade(false);
            
            fireTextureGrp.SetActive(false);
        }
        
        // Ranks 0 to 3 select ballSprite2, 3, 5 and 8. Any other rank, including -1, shows the
        // base ballSprite.
        switch (rankIndex)
        {
            case 0:
                ballSprite2.SetActive(true);
                ballSprite.SetActive(false);
                ballSprite3.SetActive(false);
                ballSprite5.SetActive(false);
                ballSprite8.SetActive(false);
            break;
            case 1:
                ballSprite3.SetActive(true);
                ballSprite.SetActive(false);
                ballSprite2.SetActive(false);
                ballSprite5.SetActive(false);
                ballSprite8.SetActive(false);
            break;

            case 2:
                ballSprite5.SetActive(true);
                ballSprite.SetActive(false);
                ballSprite2.SetActive(false);
                ballSprite3.SetActive(false);
                ballSprite8.SetActive(false);
            break;
            
            case 3:
                ballSprite8.SetActive(true);
                ballSprite.SetActive(false);
                ballSprite2.SetActive(false);
                ballSprite3.SetActive(false);
                ballSprite5.SetActive(false);
            break;
            
            default:
                ballSprite.SetActive(true);
                ballSprite2.SetActive(false);
                ballSprite3.SetActive(false);
                ballSprite5.SetActive(false);
                ballSprite8.SetActive(false);
            break;

        }
        
        // t is index / 4, so index 2 tints halfway between the start and max colours.
        fireTexture.color = Color.Lerp(startColor, maxColor, index/totalRank);
        multiplierLabel.color = Color.Lerp(textStartColor, textMaxColor, index/totalRank);
    }
    
    private void TweenFireFade(bool direction)
    {
        for (int i = 0; i < fireFade.Length; i++)
        {
            // true plays each alpha tween forward, and false plays it in reverse.
            fireFade[i].Play(direction);
        }
    }

    private void PlaySound()
    {
        // Unity's object truth test skips the sound when the sound set or its respin clip is
        // missing or destroyed.
        if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.respin)
        {
            MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin, "UI", false);
        }
    }
}
