/*
 * Plays one of three button sounds taken from the SlotsSounds singleton when the selected trigger
 * event arrives, and only while this component is enabled. Hover and press callbacks each serve
 * two triggers by checking their bool argument.
 */
using UnityEngine;

[AddComponentMenu("SuperLuckyCasino/UI/Sound/Button Sound (Super Lucky Casino)")]
public class ButtonSounds : MonoBehaviour
{
	public enum SoundType { Default, Back, Close }
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	public SoundType sound = SoundType.Default;
	public Trigger trigger = Trigger.OnClick;

    /// <summary>
    /// Picks the clip for the chosen sound type; returns null when no SlotsSounds instance exists.
    /// </summary>
    private AudioClip audioClip
    {
        get
        {
            if(MonoSingleton<SlotsSounds>.Instance)
            {
                switch(sound)
                {
                case SoundType.Default:
                    return MonoSingleton<SlotsSounds>.Instance.general.buttonClick;
                case SoundType.Back:
                    return MonoSingleton<SlotsSounds>.Instance.general.buttonBackClick;
                case SoundType.Close:
                    return MonoSingleton<SlotsSounds>.Instance.general.popupClose;
                default:
                    return null;
                }
            }

            return null;
        }
    }    


	void OnHover (bool isOver)
	{
		if (enabled)
		{
			// One hover callback serves both triggers: isOver true matches OnMouseOver, false
			// matches OnMouseOut.
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				NGUITools.PlaySound(audioClip);
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease))
			{
				NGUITools.PlaySound(audioClip);
			}
		}
	}

	void OnClick ()
	{
		if (enabled && (trigger == Trigger.OnClick))
		{
			NGUITools.PlaySound(audioClip);
		}
	}
}
