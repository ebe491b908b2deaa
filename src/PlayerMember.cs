/*
 * PlayerMember holds a player's id, avatar, name, Facebook id, flags and VIP data. It is filled
 * from a JsonDictionary, a plain dictionary or another member, and written back with encode.
 * Identity is the MemberId value, which both Equals and GetHashCode use. The Avatar setter falls
 * back to a default derived from memberId, so each loader sets memberId before Avatar.
 */
using System;
using System.Collections.Generic;
using pririto.storage;

public class PlayerMember : IProfileCellData
{
	public const string avatarKey = "avatar";
	public const string fbidKey = "fbid";
	public const string meKey = "me";
	public const string memberIdKey = "m_id";
	public const string nameKey = "name";
	public const string vipKey = "vip";
	public const string vipPointsGiftedKey = "vip_points_gifted";
	public const string achievementLevelKey = "achievement_level";
	
	/// <summary>
	/// -1 marks that no avatar has been chosen yet.
	/// </summary>
	private int avatar = -1;
	protected string memberId;
	
	public PlayerMember(){}
	public PlayerMember(PlayerMember otherMember)
	{
		LoadData(otherMember);
	}
	public PlayerMember(Dictionary<string, object> data)
	{
		LoadData(data);
	}
	public PlayerMember(JsonDictionary data)
	{
		LoadData(data);
	}	
	
	public int Avatar
	{
		get
		{
			return avatar;
		}
		set
		{
			// Setting -1 leaves the stored avatar alone. If none is stored, a default is looked up
			// from memberId, so setting -1 on a fresh member fetches the id-based default.
			if ( value != -1)
				avatar = value;
			
			if ( avatar != -1)
				return;
			
			avatar = DefaultAvatarsHandler.GetAvatarIdByPlayerId(memberId);
		}
	}
	public string fbid {get; set;}
	public bool me {get; set;}
	public string MemberId
	{
		get
		{
			// Returns "me" for the local player without an id, and null otherwise.
			if (!string.IsNullOrEmpty(memberId))
				return memberId;
			else if (me)
				return meKey;
			else
				return null;
		}
	}
	public string name {get; set;}
	public int vip { get; set; }
	public int vipPointsRewarded {get; set;}
	
	public ProfileCellType cellType
	{
		get { return ProfileCellType.PLAYER; }
	}
	public bool isNew { get; set; }	
	public int AchievementLevel { get; set; }
	
	protected void LoadData(PlayerMember otherMember)
	{
		// string.Copy throws on null, so otherMember needs a non-null memberId, fbid and name
		// here.
		memberId = string.Copy(otherMember.memberId);
		Avatar = otherMember.avatar;
		fbid = string.Copy(otherMember.fbid);
		me = otherMember.me;
		name = string.Copy(otherMember.name);
		vip = otherMember.vip;
		vipPointsRewarded = otherMember.vipPointsRewarded;
		AchievementLevel = otherMember.AchievementLevel;
	}
	
	public void LoadData(Dictionary<string, object> dataInput)
	{
		JsonDictionary data = new JsonDictionary(dataInput);
		LoadData(data);
	}
	
	public virtual void LoadData(JsonDictionary data)
	{
		fbid = data.getString(fbidKey, string.Empty);
		me = data.getBool(meKey);
		memberId = data.getString(memberIdKey, string.Empty);
		Avatar = data.getInt(avatarKey,0);		
		name = data.getString(nameKey, string.Empty);
		// VIP is at least 1, so a missing or 0 value loads as 1.
		vip = Math.Max(data.getInt(vipKey,0), 1);
		vipPointsRewarded = data.getInt(vipPointsGiftedKey, 0);
		AchievementLevel = data.getInt(achievementLevelKey, 0);
		
		// This runs after Avatar was set, so any default avatar comes from the loaded id, not from
		// "me".
		if (me)
			memberId = meKey;
	}
	
	public virtual Dictionary<string, object> encode()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(avatarKey, Avatar);
		data.Add(fbidKey, fbid);
		data.Add(meKey, me);
		data.Add(memberIdKey, memberId);
		data.Add(nameKey, name);
		data.Add(vipKey, vip);		
		
		return data;
	}
	
	public virtual PlayerMember Clone()
	{
		// Copies the id, avatar, fbid, me, name and vip; vipPointsRewarded and AchievementLevel
		// stay at their defaults.
		return new PlayerMember()
		{
			memberId = memberId == null ? null : string.Copy(memberId),
			Avatar = Avatar, fbid = fbid == null ? null : string.Copy(fbid), me = me,
			name = name == null ? null : string.Copy(name),
			vip = vip
		};
	}
	
	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		
		var member = obj as PlayerMember;
		if ((object)member == null)
			return false;
		
		// Two members that have no id and have me set to false both give null here, so they
		// compare equal.
		return string.Equals(MemberId, member.MemberId);
	}
	
	public bool Equals(PlayerMember member)
	{
		if (member == null)
			return false;
		
		return string.Equals(MemberId, member.MemberId);
	}
	
	public override int GetHashCode()
	{
		return MemberId == null ? 0 : MemberId.GetHashCode();
	}
	
	public override string ToString()
	{
		return string.Format("[PlayerMember me: {0} id:{1} avatar:{2} name:{3} fbid:{4}]",me, memberId, Avatar, name, fbid);
	}
}
