using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// This is a window that is due to the Daily Treasure Manager. The manager tells the Treasure to open, and
// the window will show up unless the player doesn't have enough chances to open the window.
public class DailyTreasureWindow : MonoBehaviour {
	private const string details = "WORTH MORE THAN $15";
    private int[][] dailyTreasureOddsPrizes
    {
        get{
            return DailyTreasureManager.Instance.dailyTreasureOddsPrizes;
        }
    }
	private bool isInitialized = false;
	private bool isRegistered = false;
	private DateTime animationStart;
	private static Vector3[] chestPositions =
 		new Vector3[]{  new Vector3(-90,60,0) , new Vector3(0,60,0) , new Vector3(90,60,0),
						new Vector3(-90,-10,0), new Vector3(0,-10,0), new Vector3(90,-10,0),
						new Vector3(-90,-80,0), new Vector3(0,-80,0), new Vector3(90,-80,0) };
	private static int[] chestIndexPos =
		new int[]{ 0, 1, 2, 3, 4, 5, 6, 7, 8};
		
	public UILabel[] chancePackLabels;
	public UILabel[] chanceAmountLabels;
	
	public UILabel headerLabel;
	public UILabel chanceLabel;
	public UILabel timeLabel;
    public UILabel jackpotLabel;
	
	public GameObject treasurePanel;
	public GameObject chancePanel;
	public GameObject getMoreChancesButton;
	
	public GameObject treasureChestPrefab;
	public GameObject treasureChestParent;
	
	public ParticleSystem heyClouds;
	
	public DailyTreasureChest[] treasureChests;

	private bool[] isChestOpen;

    [SerializeField]
    private UILabel titleLabel;

    public bool IsPlayingAnimation { get { return isPlayingAnimation; } }
    private bool isPlayingAnimation;
    private static bool canPlayAnimation = true;

    public AudioClip shuffleClip;
    public AudioClip boxSelectedClip;
	
	private int currCount=0;
	private int count=0;
	
	// Use this for initialization
	void OnEnable () {
        isPlayingAnimation = false;
        getMoreChancesButton.collider.enabled = true;
        StopAllCoroutines();
        Register();
        CreateChests();
        titleLabel.text = DailyTreasureManager.GameIsDailyTreasure ? Localization.Localize("daily") : Localization.Localize("BONUS");
        RefreshWindow();
	}

	void Update()
	{
		timeLabel.text = DailyTreasureManager.Instance.TimerMessage;
	}

	
	void OnDisable()
	{
		CancelInvoke();
		StopAllCoroutines();
		ClearParticles();
		UnRegister();
	}

	private void Register()
	{
		if (isRegistered)
		{
			return;
		}
		isRegistered = true;
		
		NotificationCenter.DefaultCenter.AddObserver(this, "DailyTreasureTimeReset");
		NotificationCenter.DefaultCenter.AddObserver(this, "DailyTreasureUpdateChanceUI");
	}
	
	private void UnRegister()
	{
		isRegistered = false;
		NotificationCenter.DefaultCenter.RemoveObserver(this, "DailyTreasureTimeReset");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "DailyTreasureUpdateChanceUI");
	}
	
	private void DailyTreasureTimeReset() 
	{
		DailyReset();
		RefreshWindow();
	}
	
	private void DailyTreasureUpdateChanceUI()
	{        
        UpdateChanceButton();
    }
	
	private void CreateChests()
    {
		if(isInitialized)
		{
			return;
		}
		
		if (treasureChestPrefab == null)
		{
			D.LogClientError("Missing 'DailyTreasureChest' Prefab in DailyTreasureManager script", null);
			return;
		}
		
		treasureChests = new DailyTreasureChest[chestPositions.Length];
		for(int i=0; i<chestPositions.Length; i++)
		{
			GameObject treasureChest = NGUITools.AddChild(treasureChestParent, treasureChestPrefab);
			treasureChest.transform.localPosition = chestPositions[i];
			treasureChest.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			treasureChests[i] = treasureChest.GetComponent<DailyTreasureChest>();
			treasureChests[i].ColliderToggle(false);
			treasureChest.name = "TreasureChest" + i.ToString("000");
		}
		isInitialized = true;
	}

	private void RefreshWindow()
	{
        if (DailyTreasureManager.Instance.ResetToggle)
        {
            DailyReset();
        }

        if (gameObject.activeInHierarchy)
		{
			StartCoroutine(yieldRefreshWindow());
		}
	}

    private IEnumerator yieldRefreshWindow()
    {
		DailyTreasureManager.Instance.LoadData();
		yield return new WaitForEndOfFrame();
        
        // make sure the chest is set at least after 1 frame with the correct prize info
		for (int i = 0; i < treasureChests.Length; i++)
		{
            treasureChests[i].setChest(dailyTreasureOddsPrizes[chestIndexPos[i]][0], dailyTreasureOddsPrizes[chestIndexPos[i]][1] > 0, chestIndexPos[i], this);
		}
        
        string[] chancePackPrices = DailyTreasureManager.Instance.ChancePackPrices;
        int[] chancePackAmount = DailyTreasureManager.Instance.ChancePackAmount;
		
        for (int i = 0; i < chancePackLabels.Length; i++)
        {
            if (i < chancePackPrices.Length)
            {
                chancePackLabels[i].text = "$" + chancePackPrices[i];
            }
            else
            {
                chancePackLabels[i].text = Localization.Localize("sold_out_upper");
            }
            chanceAmountLabels[i].text = chancePackAmount[i] + "x";
        }
        UpdateChanceButton();

        // Scroll all the chests off to the side if needed. Otherwise don't and just let the player touch the chests.
        if(canPlayAnimation && DailyTreasureManager.Instance.NumClosedChests() > 1)
        {
    		SetAllChestColliders(false);
    		ResetAndPlay();
        }
        else
        {
            SetAllChestColliders(true);
        }
        
        jackpotLabel.text = DailyTreasureManager.Instance.GetHighestPrize().ToString(Game.numberFormatInt);
    }
	
	private void DailyReset()
	{
        DailyTreasureManager.Instance.ResetToggle = false;
        canPlayAnimation = true;
		chestIndexPos = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8};
		UpdateChanceButton();
    }
	
	public void UpdateChanceButton()
	{
        if (DailyTreasureManager.Instance.NumChances <= 0)
        {
            NGUITools.SetActive(chanceLabel.gameObject, false);
            NGUITools.SetActive(getMoreChancesButton, true);
		}
		else
		{
            NGUITools.SetActive(chanceLabel.gameObject, true);
            chanceLabel.text = Localization.Localize("chances_colon_lower") + " " + DailyTreasureManager.Instance.NumChances;
            NGUITools.SetActive(getMoreChancesButton, false);
		}
	}

	public void OnGetMoreChancesButton()
	{
        if (DailyTreasureManager.Instance.NumChances <= 0)
        {
			NGUITools.SetActive(chancePanel, true);
			NGUITools.SetActive(treasurePanel, false); 
		}
	}
	
	public void ResetAndPlay()
	{
        isPlayingAnimation = false;
        canPlayAnimation = false;
        getMoreChancesButton.collider.enabled = false;
		for(int i=0; i<treasureChests.Length; i++)
		{
			treasureChests[i].tP.enabled = false;
			treasureChests[i].tP.from = chestPositions[i];
			treasureChests[i].tP.to = chestPositions[i];
			treasureChests[i].gameObject.transform.localPosition = chestPositions[i];
		}
		
		isChestOpen = new bool[chestPositions.Length];
		for(int i=0; i<isChestOpen.Length; i++)
		{
			isChestOpen[i] = false;
		}
		currCount = 0;
		count = 0;
		
		playAnimation();
	}

	private void playAnimation()
	{
		CancelInvoke();
		
        isPlayingAnimation = true;
		float timeBetweenChestAnim = 0.1f;

		// Toggle the Labels and their Opening States in an organized fashion.
		for(int i=0; i< treasureChests.Length; i++)
		{
			Invoke("labelToggle", i*timeBetweenChestAnim);
			Invoke("labelToggle", i*timeBetweenChestAnim+timeBetweenChestAnim*12);
		}
		
        Invoke("startSwap", 2.6f);
		heyClouds.Play();
	}

	private void labelToggle()
	{
		if ( !treasureChests[currCount].isOpen )
		{
			NGUITools.SetActive(treasureChests[currCount].valueLabel.gameObject, !isChestOpen[currCount]);
			treasureChests[currCount].changeTreasureChest ( !isChestOpen[currCount]);
			isChestOpen[currCount] = !isChestOpen[currCount];
		}
		else
		{
			treasureChests[currCount].changeTreasureChest(true);
		}
		currCount = (currCount+1)%treasureChests.Length;
	}

    public void startSwap()
	{
        if (count <= treasureChests.Length * 2)
        {
			// This is the sound for when they start swapping around and moving the chests
			if(count%2==0)
			{
                SoundManager.PlaySFX(shuffleClip);
            }
            if (enabled && gameObject.activeInHierarchy)
            {
                StartCoroutine(doRandomIndexUntilAnimationFinished());
            }
        }
		else
		{
            isPlayingAnimation = false;
            getMoreChancesButton.collider.enabled = true;
            ClearTimedMethods();
            SetAllChestColliders(true);
            count++;
        }
	}
	
	private IEnumerator doRandomIndexUntilAnimationFinished()
	{
		List<int> temp = new List<int>();
		int rdm = UnityEngine.Random.Range(0, treasureChests.Length);

		while(treasureChests[rdm].isAnimating)
		{
			rdm = UnityEngine.Random.Range(0, treasureChests.Length);
			yield return null;
		}
		temp.Add(rdm);
		
		while(temp.Contains(rdm) || treasureChests[rdm].isAnimating)
		{
			rdm = UnityEngine.Random.Range(0, treasureChests.Length);
			yield return null;
		}
		temp.Add(rdm);

		treasureChests[temp[0]].startAnimating( chestPositions[temp[0]], chestPositions[temp[1]] );
		treasureChests[temp[1]].startAnimating( chestPositions[temp[1]], chestPositions[temp[0]] );
		DailyTreasureChest chestTemp = treasureChests[temp[0]];
		treasureChests[temp[0]] = treasureChests[temp[1]];
		treasureChests[temp[1]] = chestTemp;
		
		int tempIndex = chestIndexPos[temp[0]];
		chestIndexPos[temp[0]] = chestIndexPos[temp[1]];
		chestIndexPos[temp[1]] = tempIndex;
		
		count++;
		Invoke("startSwap", treasureChests[0].tP.duration+treasureChests[0].tP.delay + 0.05f );
	}
	
	private void ClearTimedMethods()
	{
		StopAllCoroutines();
		CancelInvoke();
	}

	private void SetAllChestColliders(bool isActive)
    {
        for (int i = 0; i < treasureChests.Length; i++)
        {
            treasureChests[i].ColliderToggle(isActive);
        }
    }

    private void ClearParticles()
    {
		if(treasureChests.Length > 0)
		{
			for(int i=0; i<treasureChests.Length; i++)
			{
				treasureChests[i].coinsParticles.Stop();
				treasureChests[i].coinsParticles.Clear();
			}
		}
	}
	
	private void buyItemOne() {
		DailyTreasureManager.Instance.BuyItemOne();
	}
	private void buyItemTwo() {
		DailyTreasureManager.Instance.BuyItemTwo();
	}
	private void buyItemThree() {
		DailyTreasureManager.Instance.BuyItemThree();
	}
	
	private void onCloseButton()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
