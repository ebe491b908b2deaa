/*
 * Sets a ParticleSystem's start color to the glow color of the reel symbol's current sprite each
 * time the ReelSymbol raises OnSymbolChanged, looking the color up through
 * SpecialSymbolAnimation.GetSymbolColor. With special symbol FX off, the component disables itself
 * before subscribing.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

[RequireComponent(typeof(ParticleSystem))]
public class SpecialSymbolParticleColor : MonoBehaviour
{
	public ReelSymbol reelSymbol;

	private ParticleSystem particles;

	public SpecialSymbolAnimation specialSymbolAnimation;

	void Awake()
	{
		if(!LevelManager.CurrentLevel.useSpecialSymbolFX)
		{
			enabled = false;
			return;
		}
		
		if(reelSymbol)
		{
			this.AddEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged, 1);
		}

		particles = GetComponent<ParticleSystem>();
	}

	// Use this for initialization
	void Start () {
		if(MonoSingleton<ReelsManager>.Instance == null) { return; }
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
		string symbolName = reelSymbol.sprite.spriteName;
		Color color = specialSymbolAnimation.GetSymbolColor(symbolName);
		// Only newly emitted particles take this color; live ones keep theirs.
		particles.startColor = color;
	}
}
