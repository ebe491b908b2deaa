/*
 * Reveals a full-column symbol by animating the clip rectangle of a UI panel each time the object
 * is enabled. SetUp stores the flip choice and lifts the object half a scaled symbol height;
 * OnEnable then picks the sprite for the second wi sprite, runs either a rotation flip or a
 * clip-height expand, and turns on the energy background, which OnDisable turns off again. doFlip
 * must be set before the object is enabled, because OnEnable reads it to choose the animation. The
 * expand path tweens animDelta from 0 to 1 with a cached GoTween config, and each update
 * recomputes the clip height from it.
 */
using UnityEngine;

public class FullColumnGrowEffect : MonoBehaviour
{
	[SerializeField]
	private UIPanel targetPanel;
	[SerializeField]
	private GoEaseType easeType;
	[SerializeField]
	private GameObject energyBG;
	[SerializeField] 
	private UIAtlas atlasRef;

	private GoTweenConfig animationConfig;
	public bool hideTopMostSymbol = false;

	public float animDelta { get; set; }
	public bool doFlip { get; set; }

	[SerializeField]
	private float duration = 1f;
	[SerializeField]
	private Vector3 expandingFullBodyScale = new Vector3(200f, 600f, 1f);
	[SerializeField]
	private Vector4 startClipRange = new Vector4(0, 107, 200, 200);
	[SerializeField]
	private UISprite[] wiSprites = new UISprite[2];

	private void OnEnable()
	{
		MakePixelPerfect();
		ShowFullSymbol();
		SetActiveEnergyBG(true);
	}

	private void OnDisable()
	{
		SetActiveEnergyBG(false);
	}

	public void SetActiveEnergyBG(bool isActive)
	{
		NGUITools.SetActive(energyBG, isActive);
	}

	private void ShowFullSymbol()
	{
		if (doFlip)
		{
			DoFlipAnimation();
		}
		else
		{
			DoExpandAnimation();
		}
	}
	
	public void SetUp(int column, bool flip)
	{
		doFlip = flip;
		// y is half the scaled symbol height, e.g. symbolScale 1.5 and symbolHeight 200 give y =
		// 150.
		this.gameObject.transform.localPosition = new Vector3(0, (LevelManager.CurrentLevel.symbolScale * LevelManager.CurrentLevel.symbolHeight) / 2, 0);
	}
	
	public bool ContainsWiEx()
	{
		// Checks atlasRef, which can differ from the atlas of the wi sprites that MakePixelPerfect
		// checks.
		return atlasRef.GetListOfSprites().Contains("wi_ex");
	}
	
	private void MakePixelPerfect()
	{
		// Hiding returns early, so in that case neither sprite gets a name change or a
		// pixel-perfect resize.
		if (hideTopMostSymbol)
		{
			wiSprites[1].enabled = false;
			return;
		}
		// Prefers the "wi-text" sprite when that sprite's own atlas has it, falling back to "wi".
		if (wiSprites[1].atlas.GetListOfSprites().Contains("wi-text")) 
		{
		    wiSprites[1].spriteName = "wi-text";
		}
		else
		{
			wiSprites[1].spriteName = "wi";
		}
		for (int i = 0; i < wiSprites.Length; i++)
		{		
			wiSprites[i].MakePixelPerfect();
		}
	}
	
	private void DoFlipAnimation()
	{
		//Set the draw size
		targetPanel.clipRange = new Vector4(startClipRange[0], startClipRange[1], expandingFullBodyScale[0] * LevelManager.CurrentLevel.symbolScale, expandingFullBodyScale[1]);
		
		// Flip the wi symbol into view
		this.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
		// The object starts turned 90 degrees about Y (edge-on) and bounces back to identity over
		// 0.35 s after a 0.45 s delay.
		TweenRotation flip = TweenRotation.Begin(this.gameObject, 0.35f, Quaternion.identity);
		flip.ignoreTimeScale = false;
		flip.delay = 0.45f;
		flip.method = UITweener.Method.BounceIn;
	}
	
	private void DoExpandAnimation()
	{
		//Set the initial draw size
		targetPanel.clipRange = startClipRange;

		//Start the tween animation
		// animDelta is being tweened over the duration of the animation
		animDelta = 0f;
		// The config is built once and reused on later enables; floatProp tweens the member named
		// "animDelta", so renaming that property breaks the tween.
		if (animationConfig == null)
		{
			animationConfig = new GoTweenConfig()
				.floatProp("animDelta", 1f)
				.setEaseType(easeType)
				.onUpdate(animUpdate =>
				{
					OnUpdateAnimate(animDelta);
				});
		
		}
		//Start tween
		Go.to(this, duration, animationConfig);
	}

	private void OnUpdateAnimate(float t)
	{
		// Height goes from the scaled symbol width up to expandingFullBodyScale.y, e.g. width 200,
		// scale 1, t 0.5 and the default 600 give 400.
		float heightValue = Mathf.Lerp(LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale, expandingFullBodyScale[1], t);
		Vector4 updatedRange = targetPanel.clipRange;
		updatedRange.x = startClipRange[0];
		updatedRange.y = startClipRange[1]; 
		updatedRange.z = expandingFullBodyScale[0] * LevelManager.CurrentLevel.symbolScale;
		updatedRange.w = heightValue; 
		targetPanel.clipRange = updatedRange;
	}
}
