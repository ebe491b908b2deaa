/*
 * Shows a reward popup that lists granted credits, keys, eggs, powerups and clubs. The static Show
 * call forwards to one lazily fetched window instance. DoShow fills the labels and assigns each
 * amount through its property setter. A setter hides its group when the amount is zero or less;
 * otherwise it sets the text and moves the group to the next free slot in GroupPositions. The
 * setters must run in the order credits, keys, eggs, powerups, clubs, because each slot is
 * computed from the groups before it.
 */
using UnityEngine;

public class ItemsGrantedWithDescription : MonoBehaviour
{
	/// <summary>
	/// Slot positions filled in order. Five groups can be shown at once, so this needs up to five
	/// entries.
	/// </summary>
	[SerializeField] private Vector3[] GroupPositions;

	[SerializeField] private UILabel _TitleLabel;
	[SerializeField] private UILabel _DetailsLabel;
	[SerializeField] private UILabel _CreditsLabel;
	[SerializeField] private UILabel _KeysLabel;
	[SerializeField] private UILabel _EggsLabel;
	[SerializeField] private UILabel _PowerupsLabel;
	[SerializeField] private UILabel _ClubsLabel;
	[SerializeField] private GameObject _VipNotification;
	[SerializeField] private GameObject _FreeEggNotification;

	private int _CreditsAmount;
	private int _KeysAmount;
	private int _EggsAmount;
	private int _PowerupsAmount;
	private int _ClubsAmount;

	/// <summary>
	/// Cached after the first lookup through ConnectionlessPopupManager.
	/// </summary>
	private static ItemsGrantedWithDescription _Instance = null;

	private static ItemsGrantedWithDescription Instance
	{
		get
		{
			if(null == _Instance)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<ItemsGrantedWithDescription>();
			}
			return _Instance;
		}
	}

	private GameObject Window
	{
		get
		{
			return this.gameObject;
		}
	}

	private int CreditsAmount
	{
		get
		{
			return _CreditsAmount;
		}
		set
		{
			_CreditsAmount = value;
			if(_CreditsAmount <= 0)
			{
				NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, true);
				_CreditsLabel.text = "+"+_CreditsAmount.ToString();
				// Credits always take slot 0 because no group precedes them.
				_CreditsLabel.transform.parent.localPosition = GroupPositions[0];
			}
		}
	}

	private int KeysAmount
	{
		get
		{
			return _KeysAmount;
		}
		set
		{
			_KeysAmount = value;
			if(_KeysAmount <= 0)
			{
				NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, true);
				_KeysLabel.text = "+"+_KeysAmount.ToString();
				// Slot is 1 if credits are shown, else 0.
				_KeysLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(1)];
			}
		}
	}

	private int EggsAmount
	{
		get
		{
			return _EggsAmount;
		}
		set
		{
			_EggsAmount = value;
			if(_EggsAmount <= 0)
			{
				NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, true);
				_EggsLabel.text = "+"+_EggsAmount.ToString();
				// Example: credits 0, keys 5, eggs 3. Keys get slot 0, and eggs get slot 1 because
				// only keys count before them.
				_EggsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(2)];
			}
		}
	}

	private int PowerupsAmount
	{
		get
		{
			return _PowerupsAmount;
		}
		set
		{
			_PowerupsAmount = value;
			if(_PowerupsAmount <= 0)
			{
				NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, true);
				_PowerupsLabel.text = "+"+_PowerupsAmount.ToString();
				_PowerupsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(3)];
			}
		}
	}

	private int ClubsAmount
	{
		get
		{
			return _ClubsAmount;
		}
		set
		{
			_ClubsAmount = value;
			if(_ClubsAmount <= 0)
			{
				NGUITools.SetActive(_ClubsLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(_ClubsLabel.transform.parent.gameObject, true);
				_ClubsLabel.text = "+"+_ClubsAmount.ToString();
				// Clubs come last, so every earlier shown group, powerups included, is counted.
				_ClubsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(4)];
			}
		}
	}

	public static void Show(string title = "YOU HAVE EARNED", int creditsAmt = 0, int keysAmt = 0, int eggsAmt = 0, int powerupsAmt = 0, int clubsAmt = 0, bool vipApplied = false, bool freeEgg = false, string details = "", bool doQueue = false)
	{
		Instance.DoShow(title, creditsAmt, keysAmt, eggsAmt, powerupsAmt, clubsAmt, vipApplied, freeEgg, details, doQueue);
	}

	private void DoShow(string title = "YOU HAVE EARNED", int creditsAmt = 0, int keysAmt = 0, int eggsAmt = 0, int powerupsAmt = 0, int clubsAmt = 0, bool vipApplied = false, bool freeEgg = false, string details = "", bool doQueue = false)
	{
		_TitleLabel.text = title;
		_DetailsLabel.text = details;
		CreditsAmount = creditsAmt;
		KeysAmount = keysAmt;
		EggsAmount = eggsAmt;
		PowerupsAmount = powerupsAmt;
		ClubsAmount = clubsAmt;
		// The VIP note appears only when VIP is flagged and credits were actually granted; the
		// free-egg note follows the same rule for eggs.
		NGUITools.SetActive(_VipNotification, vipApplied && CreditsAmount > 0);
		NGUITools.SetActive(_FreeEggNotification, freeEgg && EggsAmount > 0);
		
		DisplayWindow(doQueue);
	}

	/// <summary>
	/// Counts the shown groups whose order is lower than defaultIndex (credits 0, keys 1, eggs 2,
	/// powerups 3). It reads the backing amounts, so the earlier groups must already be set for
	/// this show.
	/// </summary>
	private int GetFirstUnoccupiedIndex(int defaultIndex)
	{
		int index = 0;
		if(CreditsAmount > 0 && 0 < defaultIndex)
		{
			index++;
		}
		if(KeysAmount > 0 && 1 < defaultIndex)
		{
			index++;
		}
		if(EggsAmount > 0 && 2 < defaultIndex)
		{
			index++;
		}
		if(PowerupsAmount > 0 && 3 < defaultIndex)
		{
			index++;
		}

		return index;
	}

	public void CollectButtonPressed()
	{		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		// Stats update is posted at once; the window hides 1.5 seconds later.
		Invoke("CloseWindow", 1.5f);		
	}

	private void CloseWindow()
	{
		NGUITools.SetActive(Window, false);
	}
	
	public void DisplayWindow(bool doQueue= false)	
	{
		if(doQueue)
		{
			// Queued windows are handed to the window manager instead of being activated here.
			AbstractWindowsManager.Instance.AddToQueue(Window);
		}
		else
		{
			NGUITools.SetActive(Window, true);
		}
	}
}
