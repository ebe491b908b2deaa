// The Golden Dragon prize message: shows the dragon prize as a multiple of the bet for TIME_EFFECT seconds.
using UnityEngine;

public class GoldenDragonMultiplierMessage : MonoBehaviour
{
	public const float TIME_EFFECT = 2.5f;

	private static GoldenDragonMultiplierMessage instance;

	public UILabel multiplierLabel;
	/// <summary>The part that shows and hides; the object itself when unset.</summary>
	public GameObject display;

	void Awake()
	{
		instance = this;
		if (display == null)
		{
			display = gameObject;
		}
		if (display != gameObject)
		{
			NGUITools.SetActive(display, false);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void showEffect(decimal xTimesBet)
	{
		if (instance == null)
		{
			return;
		}
		instance.Show(xTimesBet);
	}

	private void Show(decimal xTimesBet)
	{
		if (multiplierLabel != null)
		{
			multiplierLabel.text = decimal.Round(xTimesBet, 1).ToString("0.#") + "X";
		}
		NGUITools.SetActive(display, true);
		CancelInvoke("Hide");
		Invoke("Hide", TIME_EFFECT);
	}

	private void Hide()
	{
		NGUITools.SetActive(display, false);
	}
}
