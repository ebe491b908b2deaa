using UnityEngine;

public class UIButtonLog : UIButton
{
    #region Unity
    void Awake()
    {
        // Buttons register in Awake, possibly before the tracker exists, and the manager buffers
        // them until then.
        UIButtonLogManager.Register(this);
    }
    #endregion

    #region NGUI Event Handlers
    // doing this to suppress the message in the console since we don't use this
    public override void OnPress(bool isPressed)
    {
    }
    #endregion
}
