/*
 * Fills a store message popup: it sets the text, optionally looked up as a localization key, and
 * shows the OK and close buttons that the prompt type asks for.
 */
using UnityEngine;

public class GeneralStoreMessagePopup : MonoBehaviour
{
    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private GameObject buttonOk;

    [SerializeField]
    private GameObject buttonClose;

    public void Setup(string message, PromptType prompt = PromptType.NONE, bool messageIsLocalizationKey = false)
    {
        string content = string.Empty;

        if (messageIsLocalizationKey)
        {
            // Here the message is treated as a key and passed with an empty default text.
            content = Localization.Localize(message, string.Empty, false);
        }
        else
        {
            content = message;
        }

        messageLabel.text = content;

        // OK_CLOSE shows both buttons; NONE hides both.
        var showOk = prompt == PromptType.OK || prompt == PromptType.OK_CLOSE;
        NGUITools.SetActive(buttonOk, showOk);

        var showClose = prompt == PromptType.CLOSE || prompt == PromptType.OK_CLOSE;
        NGUITools.SetActive(buttonClose, showClose);
    }
}
