/*
 * Donor is a player record plus a donation amount. It is read either from data that names the
 * donor by id, looked up in the member cache, or from local data that embeds the donor's encoded
 * fields. encode writes the form that LoadFromLocal reads back.
 */
using System;
using System.Collections.Generic;
using pririto.storage;

public class Donor : PlayerMember {
	public const string lifetimeKey = "lifetime";
	public const string monthlyKey = "monthly";
	public const string uncollectedKey = "uncollected";
	public const string donorKey = "donor";

	public Donor(){}

	public decimal donation { get; set; }
	public bool isCollected { get; set; }

	public override void LoadData(JsonDictionary data)
	{
		var donorId = data.getString(donorKey, string.Empty);
		if (donorId != null)
			LoadData(SocialManager.Instance.GetCachedMember(donorId, true));
		
		// Only the first key present is used, in the order lifetime, monthly, uncollected. Only
		// the uncollected case clears isCollected; in the other cases it keeps its current value.
		if ( data.Contains(lifetimeKey))
			donation = data.getDecimal(lifetimeKey);
		else if (data.Contains(monthlyKey))
			donation = data.getDecimal(monthlyKey);
		else if (data.Contains(uncollectedKey)){
			donation = data.getDecimal(uncollectedKey);
			isCollected = false;
		}
	}

	public void LoadFromLocal(JsonDictionary data) {
		if (data.Contains(donorKey)) { 
			PlayerMember dMember = SocialManager.Instance.AddPlayerMember(data.getJsonDictionary(donorKey));
			LoadData(dMember);
		}

		if ( data.Contains(lifetimeKey))
			donation = data.getDecimal(lifetimeKey);
		else if (data.Contains(monthlyKey))
			donation = data.getDecimal(monthlyKey);
		else if (data.Contains(uncollectedKey)){
			donation = data.getDecimal(uncollectedKey);
			isCollected = false;
		}
	}

	public override Dictionary<string, object> encode() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		// The amount goes under the uncollected key, so feeding this output to LoadFromLocal sets
		// isCollected to false.
		data.Add(donorKey, base.encode());
		data.Add(uncollectedKey, this.donation.ToString());
		return data;
	}
}
