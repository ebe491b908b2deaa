// A purchase window the game looks up from its "get more" button; clicked, it closes.
using UnityEngine;

public class GeneralPurchaseWindow : MonoBehaviour
{
	void OnClick()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
