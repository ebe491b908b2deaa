using System;
using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The in-game support desk, set up with the app's support keys and a source of the player's
	/// currencies to attach to support requests. Without the support service nothing opens.
	/// </summary>
	public class HelpshiftPlugin
	{
		private static HelpshiftPlugin instance;
		private string callbackObjectName;
		private string apiKey;
		private string domain;
		private string appId;
		private Func<string> currencies;

		public static HelpshiftPlugin Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new HelpshiftPlugin();
				}
				return instance;
			}
		}

		public void Init(string gameObjectName, string apiKey, string domain, string appId, Func<string> playerCurrencies)
		{
			callbackObjectName = gameObjectName;
			this.apiKey = apiKey ?? string.Empty;
			this.domain = domain;
			this.appId = appId;
			currencies = playerCurrencies;
			Debug.Log("Helpshift: set up for " + domain + " (no support service here)");
		}
	}
}
