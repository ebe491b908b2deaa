/*
 * Plays a staggered reveal of mystery symbols. Calling the static startSpinning delegate with a
 * completion callback reaches every enabled instance, since each subscribes in OnEnable and
 * unsubscribes in OnDisable. The reveal waits 0.25 s, hides the mystery textures, shows each
 * spinner in turn with its sprite from the machine's mysterySymbols, calls the callback, and after
 * poofTime plays the poof particles and hides the spinners.
 */
using System.Collections;
using UnityEngine;

public class MysterySymbolSpinners : MonoBehaviour
{
    public GameObject effectRoot;
    /// <summary>
    /// Starts as an empty delegate, so invoking it with no subscribers does not throw.
    /// </summary>
    public static System.Action<System.Action> startSpinning = delegate
    {
    };
    private System.Action finishedMysterySpinCallback;
    public UISprite[] spinnerTargets;
    public UITexture[] mysteryTexture;
    public ParticleSystem[] poofParticles;
    private float spinTime = 0.02f;
    private float timeBetweenSymbols = 0.1f;
    private float poofTime = 0.25f;
    private MysteryStacksSlotMachine msMachine;

    public void showEffect()
    {
        this.effectRoot.SetActive(true);
    }

    public void Awake()
    {
		// Subscribed in OnEnable and removed in OnDisable.
        msMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MysteryStacksSlotMachine;
        foreach (ParticleSystem p in this.poofParticles)
        {
            p.gameObject.SetActive(false);
        }
        foreach (var sprite in spinnerTargets)
        {
            sprite.transform.parent.gameObject.SetActive(false);
        }
        foreach (var text in mysteryTexture)
        {
            text.enabled = false;
        }
    }

    private void OnEnable()
    {
        startSpinning += this.onStartSpinning;
    }

    public void OnDisable()
    {
        startSpinning -= this.onStartSpinning;
    }

    public void onStartSpinning(System.Action finishedCallback)
    {
        this.finishedMysterySpinCallback = finishedCallback;
        foreach (var sprite in spinnerTargets)
        {
            sprite.transform.parent.gameObject.SetActive(false);
        }

        foreach (ParticleSystem p in this.poofParticles)
        {
            p.gameObject.SetActive(false);
        }

        StartCoroutine(doStartSpin());
    }

    private IEnumerator doStartSpin()
    {
        yield return new WaitForSeconds(0.25f);
        foreach (var mystery in mysteryTexture)
        {
            mystery.enabled = false;
        }

        float time = Time.time;
        // Runs until spinTime plus timeBetweenSymbols per target has passed, e.g. 3 targets give
        // 0.02 + 0.3 = 0.32 s.
        while (Time.time - (time + this.spinTime + this.timeBetweenSymbols * this.spinnerTargets.Length) < 0)
        {
            for (int i = 0; i < this.spinnerTargets.Length; i++)
            {
                // Target i appears once spinTime + 0.1 * i has passed (0.02 s, 0.12 s, 0.22 s...)
                // and then gets its sprite name again every frame.
                if (Time.time - (time + this.spinTime + this.timeBetweenSymbols * i) < 0)
                {
                    continue;
                }
                this.spinnerTargets[i].transform.parent.gameObject.SetActive(true);
                // mysterySymbols needs at least as many entries as spinnerTargets.
                this.spinnerTargets[i].spriteName = this.msMachine.mysterySymbols[i];
            }
            yield return null;
        }
        this.onStopSpinning();
    }

    public void onStopSpinning()
    {
        this.finishedMysterySpinCallback();
        StopAllCoroutines();
        // Invoke calls poof by name, so renaming that method stops the particles from playing.
        Invoke("poof", poofTime);
    }

    public void poof()
    {
        foreach (ParticleSystem p in this.poofParticles)
        {
            p.gameObject.SetActive(true);
            p.Play();
        }
        foreach (var sprite in spinnerTargets)
        {
            sprite.transform.parent.gameObject.SetActive(false);
        }
    }
}
