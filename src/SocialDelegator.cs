/*
 * Fetches profiles, donations and online players from SocialManager for a caller and reports
 * results through public delegates. Each request first registers a notification observer once per
 * kind, guarded by a bool flag. It then tries to answer at once from SocialManager. If that fails,
 * the member id is remembered and the matching response handler reads the data when a notification
 * arrives. Callers should set the delegates before requesting; otherwise a found profile is
 * treated as pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialDelegator : MonoBehaviour {
	public delegate void OnProfileDelegate (bool success, PlayerProfile profile);
	public delegate void OnOnlinePlayersDelegate (bool success, List<PlayerMember> players);
	public delegate void OnClubInfoDelegate (bool success, ClubInfo clubInfo);
	
	public OnProfileDelegate onProfile;
	public OnProfileDelegate onDonations;
	public OnOnlinePlayersDelegate onOnlinePlayers;
	public OnClubInfoDelegate onClubInfo;
	
	bool profileListener;
	bool onlineListener;
	bool donationsListener;
	bool clubsListener;
	bool subscribe;
	
	string pendingMemberId;
	string donationsMemberId;
	
	/// <summary>
	/// Returns the component already on the object, adding one if missing, so repeated calls share
	/// one instance and its pending state.
	/// </summary>
	public static SocialDelegator Get (Component obj) {
		SocialDelegator cp = obj.GetComponent<SocialDelegator>();
		
		if (cp == null) {
			cp = obj.gameObject.AddComponent<SocialDelegator>();
		}
		
		return cp;
	}
	
	public void GetOnlinePlayers () {
		if (!onlineListener) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnOnlineResponse");
			onlineListener = true;
		}

        // The observer is registered before this check, so a later OnOnlineResponse can still
        // deliver players when no manager exists yet.
        if (SocialManager.Instance == null)
            return;

		List<PlayerMember> players = SocialManager.Instance.OnlinePlayer();

		if (players != null && onOnlinePlayers != null) {
			onOnlinePlayers(true,  players);
		}
	}
	
	public void GetProfile(string memberId = null) {
		if (!profileListener) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
			profileListener = true;
		}

        if (SocialManager.Instance == null)
            return;

		if (string.IsNullOrEmpty(memberId)) {
			// An empty or null id is treated as the local player, "me".
			memberId = "me";
		}
		
		PlayerProfile profile = SocialManager.Instance.GetPlayerProfile(memberId);
		
		if (profile != null && onProfile != null) {
			onProfile(true, profile);
		} else {
			pendingMemberId = memberId;
		}
	}
	
	public void SubscribeProfile(string memberId = null) {
		if (!profileListener) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
			profileListener = true;
		}
		
		if (string.IsNullOrEmpty(memberId)) {
			memberId = "me";
		}
		
		// Makes no request of its own; it only waits for the next profile notification and, with
		// subscribe set, keeps answering every later one.
		pendingMemberId = memberId;
		subscribe = true;
	}
	
	public void GetDonations(string memberId) {
		if (!donationsListener) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnDonationsResponse");
			donationsListener = true;
		}

        if (SocialManager.Instance == null)
            return;

        PlayerProfile profile = SocialManager.Instance.GetDonations(memberId);

		if (profile != null) {
			if (onDonations != null) {
				onDonations(true, profile);
			}
		} else {
			donationsMemberId = memberId;
		}
	}
	
	public void GetClubInfo (string publicId) {
	}
	
	public void OnProfileResponse (Notification n) {
		// Notifications that arrive with no pending request are ignored.
		if (pendingMemberId == null) {
			return;
		}

        // Success needs a "success" entry that is true; otherwise the callback gets false and
        // null.
        if (n.data.Contains("success") && (bool) n.data["success"])
        {
            PlayerProfile profile = SocialManager.Instance.GetCachedProfile(pendingMemberId);

            if (profile != null && onProfile != null)
            {
                // In subscribe mode the pending id survives, so each later notification calls back
                // again.
                if (!subscribe)
                {
                    pendingMemberId = null;
                }
                onProfile(true, profile);
                return;
            }
        }
        if (!subscribe)
        {
            pendingMemberId = null;
        }

        if (onProfile != null)
        {
            onProfile(false, null);
        }
	}
	
	/// <summary>
	/// There is no pending check here, so every online notification reaches onOnlinePlayers after
	/// the first GetOnlinePlayers.
	/// </summary>
	public void OnOnlineResponse (Notification n) {
		if (n.data.Contains("success") && (bool) n.data["success"])
		{
			List<PlayerMember> players = SocialManager.Instance.OnlinePlayer();
			if (players != null && onOnlinePlayers != null) {
				onOnlinePlayers(true, players);
				return;
			}
		}

        if (onOnlinePlayers != null)
            onOnlinePlayers(false, null);
	}
	
	public void OnDonationsResponse (Notification n) {
		if (donationsMemberId == null) {
			return;
		}

        if (n.data.Contains("success") && (bool)n.data["success"])
        {
            PlayerProfile profile = SocialManager.Instance.GetDonations(donationsMemberId);

            if (profile != null && onDonations != null)
            {
                // This reads the same subscribe flag set by SubscribeProfile, so after that call
                // donationsMemberId is kept as well.
                if (!subscribe)
                {
                    donationsMemberId = null;
                }
                onDonations(true, profile);
                return;
            }
        }

        if (!subscribe)
        {
            donationsMemberId = null;
        }

        if (onDonations != null)
            onDonations(false, null);
	}
}
