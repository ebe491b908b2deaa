// How a machine in the lobby is locked: coming soon, expired, level or download needs, timed
// release, and the early (VIP) or temporary unlocks that open it anyway.
using System;

[Serializable]
public class MachineLockedInfo
{
	public bool ComingSoon;
	public bool IsExpired;
	public int UnlockLevel;
	public bool DownloadOnly;
	public bool Downloaded;
	public bool TimedRelease;
	public string ReleaseDate = string.Empty;
	public bool VipEarlyUnlocked;
	public bool NewTemporaryUnlocked;

	public bool IsLocked()
	{
		if (VipEarlyUnlocked || NewTemporaryUnlocked)
		{
			return false;
		}
		int level = App.Player != null ? App.Player.level : 0;
		return ComingSoon || IsExpired || UnlockLevel > level || (DownloadOnly && !Downloaded);
	}

	public override string ToString()
	{
		return string.Format("[MachineLockedInfo ComingSoon={0} IsExpired={1} UnlockLevel={2} DownloadOnly={3} Downloaded={4} TimedRelease={5} ReleaseDate={6} VipEarlyUnlocked={7} NewTemporaryUnlocked={8}]",
			ComingSoon, IsExpired, UnlockLevel, DownloadOnly, Downloaded, TimedRelease, ReleaseDate, VipEarlyUnlocked, NewTemporaryUnlocked);
	}
}
