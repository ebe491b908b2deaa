/*
 * Keeps a fixed pool of four WinMessage instances under a UITable and shows each new message in
 * the first free one. Awake clears existing children and builds the pool, Start hides every
 * instance, and AddWinMessage activates, names and lays out a slot.
 */
#region ========== using directives ==========

using UnityEngine;

#endregion

/// <summary>
/// Win message stack.
/// 
/// This is really just a pool, named wrongly, but I don't want to have to change it.
/// </summary>
[RequireComponent(typeof(UITable))]
public class WinMessageStack : MonoBehaviour
{
	#region ========== constants ==========

	private const int WIN_MSG_POOL_COUNT = 4;

	#endregion
	
	#region ========== public variables ==========
	
	public WinMessage winMessagePrefab;
	
	#endregion

	#region ========== private variables ==========
	
	private UITable table;
	
	private	WinMessage[]		winMessages;
	private	int					winMessageCount		= 0;

	#endregion

	#region ========== mono ==========
	
	void Awake()
	{
		table = gameObject.GetComponent<UITable>();
		transform.DestroyChildren();
		
		// Without a prefab the object is deactivated and winMessages stays null, which
		// AddWinMessage checks for.
		if (winMessagePrefab == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		//Initialize all the dynamic pools here. (WinMessage)
		winMessages = new WinMessage[WIN_MSG_POOL_COUNT];
		for (int i = 0; i < winMessages.Length; i++)
        {
            GameObject go = NGUITools.AddChild(table.gameObject, winMessagePrefab.gameObject);
            go.transform.localScale = winMessagePrefab.transform.localScale;
			winMessages[i] = go.GetComponent<WinMessage>();
        }
	}
	
	void Start()
	{
		for (int i = 0; i < winMessages.Length; i++)
		{
			NGUITools.SetActive(winMessages[i].gameObject,false);
		}
	}

    #endregion
	
    #region ========== methods ==========

	public void AddWinMessage(string msg)
	{
		if (winMessages == null)
		{
			return;
		}

		for (int i = 0; i < winMessages.Length; i++)
		{
			// An inactive slot counts as free, and if all four slots are active the message is
			// dropped.
			if (!winMessages[i].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(winMessages[i].gameObject, true);
				winMessages[i].ShowMessage(msg);
				// The zero-padded counter keeps name order the same as creation order; for
				// example, count 5 gives "winMessage 00000000000005".
				winMessages[i].name = "winMessage " + (winMessageCount ++).ToString("00000000000000");
				Reposition();
				break;
			}
			Debug.Log("Not enough win messages in stack TODO: implement smarter management here (replace oldest message)");
		}
	}

	public void Reposition()
	{
		// Re-lays out the table so the newly shown message takes its place.
		table.Reposition();
	}

	#endregion
}
