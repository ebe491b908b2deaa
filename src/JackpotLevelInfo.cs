// One jackpot level: its jackpot multiplier and what unlocks it (a VIP level, or a credit balance as a percent of the first credit pack; 0 means no requirement).
[System.Serializable]
public class JackpotLevelInfo
{
	public int multiplier;
	public int vipLevelReq;
	public int creditBalanceReqPackPercent;
}
