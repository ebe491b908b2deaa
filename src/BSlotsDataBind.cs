/*
 * Writes into this object's UILabel the string that the shared data handler returns for key, index
 * and innerIndex, on enable or through Refresh. It then sends callWhenFinished to eventReceiver,
 * or to this object when no receiver is set.
 */
using UnityEngine;

public class BSlotsDataBind : MonoBehaviour
{
    public string key;
    public string index;
    public string innerIndex;
    public GameObject eventReceiver;
    public string callWhenFinished;

    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

	void OnEnable()
	{
		bindData();
	}
	
	public void Refresh()
	{
		bindData();
	}
	
	void bindData()
	{
        // Data stays null until SlotsApp.startApp creates the handler, so until then the label
        // keeps its current text.
        if (SlotsApp.Data == null)
        {
            return;
        }
		string nData = SlotsApp.Data.getDataForKey(key, index, innerIndex);
		UILabel nLabel = gameObject.GetComponent<UILabel>();
		nLabel.text = nData;
        GameObject receiver = (eventReceiver != null) ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(callWhenFinished))
        {
            receiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
        }
    }
 }
