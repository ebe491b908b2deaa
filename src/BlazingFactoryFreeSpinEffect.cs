using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides a free-spin effect whose animation group can be turned off separately.
/// </summary>
public class BlazingFactoryFreeSpinEffect : MonoBehaviour
{
    [SerializeField] protected GameObject effectRoot;
    [SerializeField] protected GameObject animGroup;
    [SerializeField] private bool replayableAnimation = false;

    //call this to activate and do the animation
    public virtual void ShowEffect()
    {
        // Activates only when hidden, so a second call does not restart the animation.
        if (!effectRoot.activeSelf)
        {
            NGUITools.SetActiveSelf(effectRoot, true);
            NGUITools.SetActiveSelf(animGroup, true);
        }
        
        // A replayable effect reactivates the animation group even while the root is already
        // shown.
        if(replayableAnimation)
        {
            if(!animGroup.activeSelf)
            {
                NGUITools.SetActiveSelf(animGroup, true);
            }
        }
    }

    //call this to disable the particles from raining down once the free spins have started
    public virtual void DisableAnimGroup()
    {
        StartCoroutine(DisableAndPost());
    }

    //call this to hide the whole effect
    public virtual void HideEffect()
    {
        NGUITools.SetActiveSelf(effectRoot, false);
        // Leaves the group active so the next ShowEffect plays it straight away.
        NGUITools.SetActiveSelf(animGroup, true);
    }

    private IEnumerator DisableAndPost()
    {
        // The respin counter is asked to show at once; the particles keep falling 0.6 s longer
        // before the group turns off.
        NotificationCenter.DefaultCenter.PostNotification(this, "ShowRespinCounter");
        yield return new WaitForSeconds(0.6f);
        NGUITools.SetActiveSelf(animGroup, false);
    }
}
