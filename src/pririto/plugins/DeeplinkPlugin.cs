namespace pririto.plugins
{
	/// <summary>
	/// The link the app was launched from. A MoreGames referral carries "moregames" or
	/// "gameoftheweek"; the app here is never launched from a link, so there is none.
	/// </summary>
	public static class DeeplinkPlugin
	{
		public static string GetMoreGamesReferal()
		{
			return null;
		}
	}
}
