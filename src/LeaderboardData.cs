// One leaderboard period (hourly, daily or weekly): its length in minutes and the range of credits a rival earns over it.
[System.Serializable]
public class LeaderboardData
{
	public string name;
	public int minutes;
	public int lowThreshold;
	public int highThreshold;

}
