/*
 * Replays a win-box effect whenever the winning-line color notification arrives, and can recolor
 * its particle systems with the color that LinesManager gives for the currently flashing line.
 */
using UnityEngine;

public class WinBoxParticleEffect : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] particleSystems;
    [SerializeField]
    private OnDisableResetTweens resetTweens;
    [SerializeField]
    private Animation animationToPlay;
    [Tooltip("Use the current showing winning line color")]
    public bool useColor = false;

    /// <summary>
    /// Starts white; tweens are reset only when the flashing line's color differs from this stored
    /// color.
    /// </summary>
    private Color color = Color.white;
    public void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
    }
    public void OnWinningLineColorChange(Notification notification)
    {
        if (color != MonoSingleton<LinesManager>.Instance.GetWinColor(MonoSingleton<LinesManager>.Instance.GetCurrentFlashingLine()))
        {
            color = MonoSingleton<LinesManager>.Instance.GetWinColor(MonoSingleton<LinesManager>.Instance.GetCurrentFlashingLine());
            if (resetTweens)
            {
                resetTweens.ResetAndPlay();
            }
        }

        if (animationToPlay)
        {
            animationToPlay.Play();
        }

        // Clear removes existing particles before each system is recolored, so no particles keep
        // the old color when it restarts.
        if (useColor && particleSystems.Length > 0)
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Clear();
                particleSystems[i].startColor = color;
                particleSystems[i].Play();
            }
        }
    }
}
