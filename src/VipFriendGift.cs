/*
 * A VIP points gift record for the profile list, holding an amount, a creation time and a read
 * flag. It converts to JSON through ToString and back through Decode or LoadData. Setting Read to
 * true posts OnReadVipGift carrying the gift itself. Equality and hashing use only amount and
 * creation time, so read and unread copies compare equal.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;
using pririto.storage;

public class VipFriendGift : IProfileCellData {
	private int amount;
	private System.DateTime createdAt = System.DateTime.MinValue;
	private bool read;
	
	public VipFriendGift () {}

    public VipFriendGift(int amount, System.DateTime createdAt, bool read = false)
    {
        Amount = amount;
        CreatedAt = createdAt;
        Read = read;
    }

	public int Amount {
		get {
			return amount;
		}
		set {
			amount = value;
		}
	}

	public System.DateTime CreatedAt {
		get {
			return createdAt;
		}
		set {
			createdAt = value;
		}
	}

	public ProfileCellType cellType {
		get {
			return ProfileCellType.INFO;
		}
	}

	public bool Read {
		get {
			return read;
		}
		set {
			read = value;
			// The notification is posted on every true assignment, including from the constructor
			// and LoadData, not only when the value changes.
			if (read) {
                NotificationCenter.DefaultCenter.PostNotification(null, "OnReadVipGift", 
                    new Hashtable() {{"gift", this}});	
			}
		}
	}

    private Dictionary<string, System.Object> JSONDictionary {
        get {
            Dictionary<string, System.Object> gift = new Dictionary<string, System.Object>();
            gift.Add("amount", Amount);
            // The date is written with the current culture's DateTime.ToString and read back by
            // DateTime.Parse in Decode.
            gift.Add("createdAt", CreatedAt.ToString());
            gift.Add("read", Read);
            return gift;
        }
    }

    public void LoadData (JsonDictionary data) {
    	Amount = data.getInt("amount", 0);
    	CreatedAt = data.getDate("createdAt");
    	Read = data.getBool("read");
    }

    public override string ToString () {
		return Json.Serialize(JSONDictionary);
    }

	public static VipFriendGift Decode (string jsonString) {
		return Decode(Json.Deserialize(jsonString) as Dictionary<string, System.Object>);
	}

	public static VipFriendGift Decode (Dictionary<string, System.Object> giftDictionary) {
		// Every key must be present and read must hold a bool; otherwise the indexer or the cast
		// throws.
		return new VipFriendGift(Convert.ToInt32(giftDictionary["amount"]),
		                          DateTime.Parse(giftDictionary["createdAt"] as string),
		                          (bool)giftDictionary["read"]);
	}

	override public bool Equals(System.Object obj) {
		if (obj == null) {return false;}
		VipFriendGift gift = obj as VipFriendGift;
		if (gift == null) {return false;}
		
		return (this.CreatedAt.Equals(gift.CreatedAt)) && (this.Amount.Equals(gift.Amount));
	}

	public override int GetHashCode () {
		return string.Format("{0}-{1}", Amount, CreatedAt).GetHashCode();
	}
}
