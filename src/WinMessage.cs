// A pooled "you won" message: shows its text, plays its tweens and hides itself after a while, which
// returns it to the pool of its stack.
using UnityEngine;

public class WinMessage : MonoBehaviour
{
	public UILabel messageLabel;
	public float showTime = 2f;

	public void ShowMessage(string message)
	{
		if (messageLabel == null)
		{
			messageLabel = GetComponentInChildren<UILabel>();
		}
		if (messageLabel != null)
		{
			messageLabel.text = message;
		}
		NGUITools.SetActive(gameObject, true);
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
		{
			tween.Reset();
			tween.Play(true);
		}
		CancelInvoke("Hide");
		Invoke("Hide", showTime);
	}

	private void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
