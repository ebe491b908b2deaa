using UnityEngine;

/// <summary>
/// The Facebook Invite popup.
/// </summary>
public class FacebookInvitePopup : MonoBehaviour
{
    /// <summary>
    /// Invite and Close do nothing here; only Dequeue hides the popup.
    /// </summary>
    public void Invite()
    {
    }

    public void Close()
    {
    }

    void Dequeue()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
