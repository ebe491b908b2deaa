/*
 * Draws one checkbox of the bonus streak: a checked sprite that fades in or out over 0.15 seconds,
 * a ready marker switched on or off, and particles that play when it is checked.
 */
using UnityEngine;

public class BonusCreditCheckOffItem : MonoBehaviour
{
    public UISprite checkedSprite;
    public UISprite readySprite;
    public UnityEngine.ParticleSystem particles;

    public void SetChecked()
    {
        SetCheckState( true );
        particles.Play();
        SetReady( false );
    }

    public void SetUnchecked()
    {
        SetCheckState( false );
        SetReady( false );
    }

    public void SetCheckState( bool state  )
    {
        if( state )   
            TweenAlpha.Begin( checkedSprite.gameObject, .15f, 1f );
        else
            TweenAlpha.Begin( checkedSprite.gameObject, .15f, 0f );
    }

    public void SetReady( bool state  )
    {
        NGUITools.SetActive( readySprite.gameObject, state );
    }

    public void SetColor( Color color  )
    {
        // One colour tints the particles and both sprites so the item matches its slot.
        particles.startColor = color;
        checkedSprite.color = color;
        readySprite.color = color;
    }
}
