namespace pririto.events
{
	/// <summary>
	/// The pririto name of the app's notification center: posts and observers go to the one
	/// default center the whole game uses.
	/// </summary>
	public static class NotificationCenter
	{
		public static global::NotificationCenter DefaultCenter
		{
			get { return global::NotificationCenter.DefaultCenter; }
		}
	}
}
