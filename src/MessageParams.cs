/*
 * Holds a message for a prompt, the prompt type and whether to localize it. It is serializable so
 * it can be set in the Unity inspector, and ToString formats it for logs.
 */
using UnityEngine;

[System.Serializable]
public class MessageParams {
	[SerializeField] public string Message = string.Empty;	// the message to be displayed
	[SerializeField] public PromptType Prompt;	// the PromptType (ok, yesno, no, etc)
	[SerializeField] public bool Localize;	// whether we should attempt to localize the message or not
	public MessageParams() { }
	public MessageParams(string message, PromptType prompt, bool localize) {
		Message = message;
		Prompt = prompt;
		Localize = localize;
	}
	public override string ToString() {
		return string.Format("[MessageParams] Message={0}, Prompt={1}, Localize={2}", Message, Prompt.ToString(), Localize.ToString());
	}
}
