// Stand-in for the community NotificationCenter script: observers register per name and get each posted Notification by SendMessage.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter : MonoBehaviour
{
	static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
			{
				GameObject holder = new GameObject("Default Notification Center");
				DontDestroyOnLoad(holder);
				defaultCenter = holder.AddComponent<NotificationCenter>();
			}
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.Log("Null name specified for notification in AddObserver.");
			return;
		}
		if (!observers.TryGetValue(name, out List<Component> list))
			observers[name] = list = new List<Component>();
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		if (name != null && observers.TryGetValue(name, out List<Component> list))
		{
			list.Remove(observer);
			if (list.Count == 0)
				observers.Remove(name);
		}
	}

	public void PostNotification(Component sender, string name) { PostNotification(new Notification(sender, name)); }

	public void PostNotification(Component sender, string name, Hashtable data) { PostNotification(new Notification(sender, name, data)); }

	// Each live observer's GameObject is sent the message named like the notification; destroyed observers are dropped.
	public void PostNotification(Notification notification)
	{
		if (string.IsNullOrEmpty(notification.name))
		{
			Debug.Log("Null name sent to PostNotification.");
			return;
		}
		if (!observers.TryGetValue(notification.name, out List<Component> list))
			return;
		foreach (Component observer in list.ToArray())
			if (observer != null)
				observer.gameObject.SendMessage(notification.name, notification, SendMessageOptions.DontRequireReceiver);
		list.RemoveAll(observer => observer == null);
	}
}

public class Notification
{
	public Component sender;
	public string name;
	public Hashtable data;

	public Notification(Component sender, string name) : this(sender, name, null) { }

	public Notification(Component sender, string name, Hashtable data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
