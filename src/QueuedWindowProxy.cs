using System;
using UnityEngine;

/// <summary>
/// Proxies the QueuedWindow util for custom non-QueuedWindow objects
/// Allows the queueing of non-QueuedWindow objects
/// </summary>
public class QueuedWindowProxy : MonoBehaviour
{
	public object Sender = null;
	public QueuedProxySetting ProxySettings = null;

	/// <summary>
	/// Generates and inserts a new container in the ConnectionlessPopupManager
	/// Adds necessary components such as: QueuedWindowProxy and the QueuedWindow(if necessary)
	/// </summary>
	/// <param name="proxySettings">Proxy setting parameters</param>
	public static void GenerateAndQueueProxy(object sender, QueuedProxySetting proxySettings)
	{
		GameObject proxy_gameobject = new GameObject();
		// Created inactive so OnEnable, and with it ActivatedAction, runs only when the window
		// manager activates it from the queue.
		NGUITools.SetActive(proxy_gameobject, false);
		proxy_gameobject.transform.parent = MonoSingleton<ConnectionlessPopupManager>.Instance.gameObject.transform;
		proxy_gameobject.name = "PROXY_" + sender;

		// A QueuedWindow component is added only when a darkened background is wanted.
		if(proxySettings.BackgroundType != WindowDarkenType.None)
		{
			var proxied_queue_window = proxy_gameobject.AddComponent<QueuedWindow>();
			proxied_queue_window.DarkenBackgroundType = proxySettings.BackgroundType;
		}

		var proxy = proxy_gameobject.AddComponent<QueuedWindowProxy>();
		proxy.Sender = sender;
		proxy.ProxySettings = proxySettings;

		AbstractWindowsManager.Instance.AddToQueue(proxy_gameobject, proxySettings.Priority);
	}

	/// <summary>
	/// The proxied ActivatedAction
	/// </summary>
	void OnEnable()
	{
		if (ProxySettings.ActivatedAction != null)
		{
			ProxySettings.ActivatedAction();
		}
	}

	/// <summary>
	/// Native Update implementation
	/// Makes use of the CheckActiveCondition every frame
	/// If CheckActiveCondition is empty it will just pop this container after one frame
	/// </summary>
	void Update()
	{
		// With no condition, or when the condition throws, the proxy closes on its first frame.
		if (ProxySettings.CheckActiveCondition != null)
		{
			try
			{
				if(ProxySettings.CheckActiveCondition())
				{
					return;
				}
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
		}

		NGUITools.SetActive(this.gameObject, false);
	}

	/// <summary>
	/// Proxy OnDisable
	/// </summary>
	void OnDisable()
	{
		if (ProxySettings.DeactivatedAction != null)
		{
			ProxySettings.DeactivatedAction();
		}

		// Each proxy is single use, so disabling it always destroys its GameObject.
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Proxy Settings
	/// </summary>
	public class QueuedProxySetting
	{
		/// <summary>
		/// Called when this container is opened
		/// </summary>
		public Action ActivatedAction = null;

		/// <summary>
		/// Called when the container has completed it's callback
		/// </summary>
		public Func<bool> CheckActiveCondition = null;

		/// <summary>
		/// Called when this container is closed
		/// </summary>
		public Action DeactivatedAction = null;

		/// <summary>
		/// The darken type
		/// </summary>
		public WindowDarkenType BackgroundType;

		/// <summary>
		/// The queue level
		/// </summary>
		public int Priority = 128;

		/// <summary>
		/// QueuedProxySetting constructor
		/// </summary>
		public QueuedProxySetting(Action activatedAction = null, Func<bool> checkActiveCondition = null, Action deactivatedAction = null, int priority = 128, WindowDarkenType windowBackgroundType = WindowDarkenType.Full)
		{
			this.ActivatedAction = activatedAction;

			this.CheckActiveCondition = checkActiveCondition;

			this.DeactivatedAction = deactivatedAction;

			this.Priority = priority;

			this.BackgroundType = windowBackgroundType;
		}
	}
}
