namespace pririto
{
	/// <summary>
	/// The tracking component as the pririto plugins name it: the same component, whose shared
	/// app-pause intent (CurrentIntent, AppPauseIntent) the plugins set before leaving the app.
	/// </summary>
	public class TrackingComponent : global::TrackingComponent
	{
		public TrackingComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
		{
		}
	}
}
