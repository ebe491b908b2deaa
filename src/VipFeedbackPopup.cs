/*
 * A feedback prompt in two steps. Every enable resets the window to the question. "No" hides the
 * whole window, and "yes" swaps in the thank-you view. Both answers set
 * VipRecognitionFeedback.HasPromptedFeedback so the prompt is not offered again.
 */
using UnityEngine;

public class VipFeedbackPopup : MonoBehaviour {
	[SerializeField] private GameObject feedbackPrompt;
	[SerializeField] private GameObject thankYouPrompt;

	void OnEnable()
	{
		NGUITools.SetActive(feedbackPrompt, true);
		NGUITools.SetActive(thankYouPrompt, false);
	}

	/// <summary>
	/// Called when "no" button is clicked, disables prompt from appearing again
	/// </summary>
	private void noFeedback()
	{
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Called when "yes" button is clicked, disables prompt from appearing again
	/// </summary>
	private void yesFeedback()
	{
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(thankYouPrompt, true);
		NGUITools.SetActive(feedbackPrompt, false); 
	}

}
