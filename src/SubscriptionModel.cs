/*
 * Holds one subscription record and turns it into and from a MiniJSON string for PlayerPrefs;
 * Encode writes six keys and Decode reads them back through the properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
///  Subscription model that holds information about the subscription state and date
/// </summary>
public class SubscriptionModel
{
	private DateTime firstSubscribed;
	private DateTime lastCollected;
	private int period;
	private string token;
	private string subscription_id;
	private int status;

	#region JSON
	public string Encode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict.Add("firstSubscribed", firstSubscribed);
		dict.Add("lastCollected", lastCollected);
		dict.Add("period", period);
		dict.Add("id", subscription_id);
		dict.Add("token", token);
		dict.Add("status", status);
		
		return Json.Serialize(dict);
	}

	/// <summary>
	/// An empty object such as "{}" leaves every field at its default. A null token or id becomes
	/// "no_token" or "no_id", and a missing status becomes 1.
	/// </summary>
	public void Decode(string JSONString)
	{
		IDictionary json = Json.Deserialize(JSONString) as IDictionary;

		if (json.Keys.Count == 0)
			return;
		
		FirstSubscribed = DateTime.Parse(json["firstSubscribed"].ToString());
		LastCollected = DateTime.Parse(json["lastCollected"].ToString());
		Period = int.Parse(json["period"].ToString());
		Token = (json["token"] != null) ? json["token"].ToString() : "no_token";
		Id = (json["id"] != null) ? json["id"].ToString() : "no_id";
        status = json.Contains("status") ? int.Parse (json["status"].ToString ()) : 1;
	}
	
	public override string ToString()
	{
		return this.Encode();
	}
	#endregion
	
	#region VALUES
	public DateTime FirstSubscribed
	{
		get { return firstSubscribed; }
		set { firstSubscribed = value; }
	}
	
	public DateTime LastCollected
	{
		get { return lastCollected; }
		set { lastCollected = value; }
	}
	
	/// <summary>
	/// Setting 0 stores 7 instead, so the period is never zero.
	/// </summary>
	public int Period {
		
		get { return period; }
		set { 
			//If I set a 0 as the period, I'll obtain infinites and the collect
			//function won't be able to calculate how much is owed
			
			if (value == 0)
				period = 7;
			else
				period = value;
		}
	}
	
	public string Token {
		get { return token; }
		set { token = value; }
	}

	public string Id {
		get { return subscription_id; }
		set { subscription_id = value; }
	}

	/// <summary>
	/// Kept as an int so it encodes as a number; the cast maps it back to the enum.
	/// </summary>
	public SubscriptionStatus Status {
		get { return (SubscriptionStatus)status; }
		set { status = (int)value; }
	}

	#endregion
}
