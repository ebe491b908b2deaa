/*
 * Runs the same streak logic as the progress panel and reads and writes the same PlayerPrefs key,
 * so both see the same saved level. Levels run from 0 to the number of items; collecting past the
 * last item wraps to 0 and redraws all checkboxes. ReadyNextItem also reinitialises every coin
 * stack after marking the next item ready.
 */
using UnityEngine;

public class BonusCreditCheckOffManager : MonoBehaviour
{
    public static int CurrentBonusLevel = 0;
    public BonusCreditCheckOffItem[] checkItems;
    public Color[] checkItemColors;

    public void Awake()
    {
        CurrentBonusLevel = PlayerPrefs.GetInt("BonusCollect_CurrentBonusLevel");
    }

    public void OnEnable()
    {
        RefreshCheckboxes();
    }

	public void Update()
	{
		if(Application.isEditor)
			if(Input.GetKeyDown(KeyCode.B))
				CollectAndCheckOff();
	}

    bool debugAlternate = false;

    public UILabel bonusCreditsLabel;

    public GeneralCoinStack[] coinStacks;

    public void ReadyNextItem()
    {
        print("readying next bonus item "+CurrentBonusLevel);

        // Below the end, the next unchecked item gets its ready marker; at the end the last item
        // is marked and the mega text shown; beyond it the level is reset without redrawing.
        if( CurrentBonusLevel < checkItems.Length )
        {
            checkItems[CurrentBonusLevel].SetReady( true );
        } 
        else if( CurrentBonusLevel == checkItems.Length  )
        {
            checkItems[CurrentBonusLevel - 1].SetReady( true );

            // highlight 'mega bonus' text
            bonusCreditsLabel.text = bonusCreditsTextMega;

        }
        else if( CurrentBonusLevel > checkItems.Length )
        {
            CurrentBonusLevel = 0;
        }

        foreach(GeneralCoinStack stack in coinStacks)
        {
            stack.Init();
        }
    }

    public string bonusCreditsTextMega = "MEGA BONUS";
    public string bonusCreditsTextNormal = "BONUS CREDITS";

    public void CollectAndCheckOff()
    {
        print("checking off "+CurrentBonusLevel);

        CurrentBonusLevel++;
        if( CurrentBonusLevel <= checkItems.Length )
        {

            checkItems[CurrentBonusLevel-1].SetChecked();
            UpdateText();
        }
        else if( CurrentBonusLevel > checkItems.Length )
        {
            CurrentBonusLevel = 0;
            UpdateText();
            RefreshCheckboxes();

        }

        PlayerPrefs.SetInt("BonusCollect_CurrentBonusLevel", CurrentBonusLevel );

    }

    public void RefreshCheckboxes()
    {
        for( int i = 0; i < checkItems.Length; i++ )
        {
            // Colours are looked up by the same index, so checkItemColors must be at least as long
            // as checkItems.
            checkItems[i].SetColor( checkItemColors[i] );

            if( CurrentBonusLevel > i )
            {
                checkItems[i].SetChecked();
            }
            else
            {
                checkItems[i].SetUnchecked();
            }
        }
 
        UpdateText();

    }

    public void UpdateText()
    {
        if( CurrentBonusLevel == checkItems.Length )
        {
            bonusCreditsLabel.text = bonusCreditsTextMega;
        }
        else
        {
            // The remaining count appears only if the text holds a {0} placeholder; for example 5
            // items at level 2 give 3.
            bonusCreditsLabel.text = string.Format(bonusCreditsTextNormal, checkItems.Length - CurrentBonusLevel);
        }

    }
}
