/*
 * Shows an "all" payout banner when the fruit machine reports a matching symbol family. On enable
 * it asks GetSymbolSimilar for a symbol; an empty result deactivates the object, otherwise the
 * labels get a localized family title and the symbol's last payout multiplier. PayoutEffectEnd
 * plays the shine tweens and falling coins and schedules PayoutTweenAway by name after 2 s;
 * PayoutEnd posts UpdatePlayerStats unless a big win is flagged and deactivates the object.
 */
using UnityEngine;

public class TheFruitAllPayoutEffect : MonoBehaviour
{
	[SerializeField]
	private EasyFontTextMesh[] payoutTypeLabel;
	[SerializeField]
	private EasyFontTextMesh[] payoutMuliplierLabel;
	[SerializeField]
	private GameObject fallingCoinSystemPrefab;
	[SerializeField]
	private TweenPosition payoutTweenAwayPos;
	[SerializeField]
	private TweenAlpha[] payoutShineTweenAlphas;
	
	private ParticleSystem payoutFallingCoins;
	private TheFruitSlotMachine theFruitMachine;

	private static float PAYOUT_EFFECT_END = 2.0f;

	/// <summary>
	/// The first access instantiates the prefab under this object, uses the prefab's world position
	/// as its local position, takes the particle system from its first child, then unparents it so
	/// deactivating this object leaves the coins untouched.
	/// </summary>
	private ParticleSystem FallingCoinSystem
	{
		get
		{
			if (payoutFallingCoins == null)
			{
				GameObject particleSystem = NGUITools.AddChild (gameObject, fallingCoinSystemPrefab.gameObject);
				particleSystem.transform.localPosition = fallingCoinSystemPrefab.transform.position;
				payoutFallingCoins = particleSystem.transform.GetChild(0).GetComponent<ParticleSystem>();
				particleSystem.transform.parent = null;
			}
			return payoutFallingCoins;
		}
	}

	private void Awake()
	{
		theFruitMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as TheFruitSlotMachine;
	}

	private void OnEnable()
	{
		string symbol = theFruitMachine.GetSymbolSimilar();
		if (symbol != string.Empty)
		{
			SetPayout(symbol);
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	private void SetPayout(string symbol)
	{
		string localizationKey = string.Empty;
		string messageKey = string.Empty;
		// Maps the symbol's family code to a title; an unlisted code leaves both keys empty.
		switch(theFruitMachine.specialFamilies[symbol])
		{
			case "af":
			case "02":
			case "03":
			case "04":
			case "05":
			case "06":
				messageKey = "ALL\nTREASURES";
				localizationKey = "alltreasures";
				break;
			case "ab":
			case "07":
			case "08":
			case "09":
				messageKey = "ALL\nBARS"; 
				localizationKey = "allbars";
				break;
			case "10":
				messageKey = "ALL\nSEVENS";
				localizationKey = "allsevens";
				break;
		}
		for(int i = 0; i < payoutTypeLabel.Length; i++)
		{
			// The key gains "_upper", e.g. "allbars_upper", and messageKey is the fallback text.
			payoutTypeLabel[i].Text = Localization.Localize(string.Format("{0}_upper", localizationKey), messageKey, false);
		}
		
		for(int i = 0; i < payoutMuliplierLabel.Length; i++)
		{
			// Uses the last entry of payoutData["a" + symbol], e.g. symbol "07" with {5, 10, 50}
			// shows "50x".
			payoutMuliplierLabel[i].Text = theFruitMachine.payoutData["a" + symbol][theFruitMachine.payoutData["a" + symbol].Length - 1].ToString() + "x";
		}
	}

	private void PayoutEffectEnd()
	{
		PlayShineTweenAlphas(true);
		FallingCoinSystem.Play();
		Invoke("PayoutTweenAway", PAYOUT_EFFECT_END);
	}

	private void PayoutTweenAway()
	{
		payoutTweenAwayPos.Play(true);
		PlayShineTweenAlphas(false);
	}

	private void PlayShineTweenAlphas(bool direction)
	{
		for (int i = 0; i < payoutShineTweenAlphas.Length; i++)
		{
			payoutShineTweenAlphas[i].Play(direction);
		}
	}

	private void PayoutEnd()
	{	
		if (!theFruitMachine.bigWin)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		NGUITools.SetActive(gameObject, false);
	}
}
