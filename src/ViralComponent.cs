/// <summary>
/// The invite-friends service. Invitations are sent from the invite buttons through the contacts
/// picker with the game's texts, so there is nothing to set up at start.
/// </summary>
public class ViralComponent : AppComponent
{
	public ViralComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "ViralComponent";
	}
}
