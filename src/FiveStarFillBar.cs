/*
 * Shows five star sprites for a five-star machine's free spins, one per reel, kept in step with
 * the machine's freespinStarsLocked flags. Start moves the bar to a FiveStarBarTransformMount's
 * pose if one exists, hides every star and then syncs them through UpdateUI. NotificationCenter
 * observers tie the bar to spin events: a free spin start makes the star for the current token
 * count go wild with a rainbow on that reel, and spin end or free-spin end resync the stars. The
 * machine is looked up lazily and cached.
 */
using UnityEngine;

public class FiveStarFillBar : MonoBehaviour {
	
	public FiveStarFilledSprite[] filledStars = new FiveStarFilledSprite[5];
	private FiveStarBarTransformMount mountToTransform;
	
	private FiveStarSlotMachine _fiveStarMachine;

	
	/// <summary>
	/// Null when the engine's machine is not a FiveStarSlotMachine, so Start logs an error and
	/// every later use would fail.
	/// </summary>
	private FiveStarSlotMachine fiveStarMachine{
		get{
			if(_fiveStarMachine == null){
				_fiveStarMachine = SlotsEngine.Instance.machine as FiveStarSlotMachine;
			}
			return _fiveStarMachine;
		}
	}

	void Awake()
	{
		// Observers are registered by method name; each name maps to a method of the same name on
		// this object.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "LoadLevelClicked");
	}
	
	void Start()
	{
		this.mountToTransform = GameObject.FindObjectOfType<FiveStarBarTransformMount>();
		if (this.mountToTransform)
		{
			// Reparents the mount under this bar's parent so the copied local position and
			// rotation are in the same space as the bar's.
			mountToTransform.transform.parent = this.transform.parent;
			transform.localPosition = mountToTransform.transform.localPosition;
			transform.localRotation = mountToTransform.transform.localRotation;
		}
		if (fiveStarMachine == null)
		{
			Debug.LogError("SlotsEngine.Instance.machine is not a five star machine!");
		}
        foreach (FiveStarFilledSprite star in filledStars) {
            NGUITools.SetActive(star.gameObject, false);
        }
        LoadFiveStarProgress();
	}

    private void FillStar(int index) 
    {
        NGUITools.SetActive(filledStars[index].gameObject, false);
    }

    /// <summary>
    /// A star counts as filled only while its object is active, so the result depends on the last
    /// UpdateUI or SpinFinished call.
    /// </summary>
    public bool IsFilled(int reel) 
    { 
        return filledStars[reel].gameObject.activeSelf; 
    }
	
	/// <summary>
	/// FlyToTarget sends this message by default when its tween completes, so a star flying here
	/// triggers a resync.
	/// </summary>
	private void DestinationReached() 
    {
        UpdateUI();
	}
    

    /// <summary>
    /// Mirrors freespinStarsLocked onto the star objects, touching only those that differ, so
    /// freespinStarsLocked needs at least as many entries as filledStars.
    /// </summary>
    void UpdateUI() {
        for (int i = 0; i < filledStars.Length; i++) {
            if (fiveStarMachine.freespinStarsLocked[i] != filledStars[i].gameObject.activeSelf) {
                NGUITools.SetActive(filledStars[i].gameObject, fiveStarMachine.freespinStarsLocked[i]);
            }
        }
    }


    public void TurnToWild(int reel) {
        filledStars[reel].GoWild();

        // stop the rainbow on the next reel
        if (reel < SlotsEngine.Instance.machine.numberOfReels-1) {
            MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeScrollingRainbow>(reel + 1);
            MonoSingleton<FreeSpinUI>.Instance.fiveStarsFillBar.filledStars[reel+1].HideWild();
        }
    }

	private void OnFreeSpinsStart()
	{
	}
	private void OnFreeSpinsEnd()
	{
		UpdateUI();
	}
	/// <summary>
	/// Hides the reel's star after it stops unless the machine has locked that star.
	/// </summary>
	public void SpinFinished(int reelNumber)
	{
		if (!this.fiveStarMachine.freespinStarsLocked[reelNumber]) {
            NGUITools.SetActive(filledStars[reelNumber].gameObject, false);
        }
		
	}

	private void OnSpinStarted(Notification notification) {
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN )
		{
			// The current free-spin token count is used directly as the reel index. For example, a
			// count of 2 makes the third star go wild and starts the rainbow on reel 2.
			int reel = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
			MonoSingleton<FreeSpinUI>.Instance.fiveStarsFillBar.filledStars[reel].GoWild();
			MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeScrollingRainbow>(reel);
		}
	}

	private void OnSpinEnded(Notification notification) {
		// The 0.4 second delay lets end-of-spin effects play before the stars resync.
		Invoke("UpdateUI", 0.4f);
	}

	public void LoadFiveStarProgress() {
        UpdateUI();
	}
}
