// The collect button of a minigame's end screen: once enabled, a tap plays the collect sound; the
// win itself was already added to the machine's minigame value.
using UnityEngine;

public class MiniGameButtonCollect : MonoBehaviour
{
	public AudioClip collectSound;

	void OnClick()
	{
		if (enabled && collectSound != null)
		{
			SoundManager.PlaySFX(collectSound);
		}
	}
}
