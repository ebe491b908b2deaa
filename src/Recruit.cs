/*
 * A player member that tracks VIP gained since the last collection, never below zero.
 */
using System;

public class Recruit : PlayerMember
{

	public Recruit() : base()
	{
	}

	public Recruit(PlayerMember member)
	{
		LoadData(member);
	}

	public int vipGained { get { return Math.Max(vip - lastVipCollected, 0); } }
	public int lastVipCollected { get; set; }
}
