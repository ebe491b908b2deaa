// A wild that grows from the row it landed on to fill its whole reel, with a glowing background behind it while shown.
using UnityEngine;

public class FullSymbolGrowEffect : MonoBehaviour
{
	public GameObject energyBG;
	public UISprite symbolSprite;
	public UIAtlas atlasRef;
	public float duration = 0.5f;
	/// <summary>Scale of the sprite once it fills the reel.</summary>
	public Vector3 fullScale = new Vector3(1f, 3f, 1f);

	/// <summary>Row the grown wild starts from.</summary>
	public int desiredIndex { get; set; }

	private string spriteName = "wi";

	void OnEnable()
	{
		SetActiveEnergyBG(true);
		if (symbolSprite == null)
		{
			return;
		}
		symbolSprite.spriteName = spriteName;
		int rows = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows;
		float spacing = LevelManager.CurrentLevel != null ? LevelManager.CurrentLevel.symbolSpacing : 0f;
		// Rows count down from the top; the middle row sits at 0.
		symbolSprite.transform.localPosition = new Vector3(0f, ((rows - 1) / 2f - desiredIndex) * spacing, 0f);
		symbolSprite.transform.localScale = Vector3.one;
		TweenPosition.Begin(symbolSprite.gameObject, duration, Vector3.zero);
		TweenScale.Begin(symbolSprite.gameObject, duration, fullScale);
	}

	void OnDisable()
	{
		SetActiveEnergyBG(false);
	}

	public void SetActiveEnergyBG(bool isActive)
	{
		if (energyBG != null)
		{
			NGUITools.SetActive(energyBG, isActive);
		}
	}

	/// <summary>Uses the expanded wild sprite ("wi_ex") when the atlas has one, the plain wild otherwise.</summary>
	public void DetectAvailableSprite()
	{
		spriteName = atlasRef != null && atlasRef.GetSprite("wi_ex") != null ? "wi_ex" : "wi";
	}
}
