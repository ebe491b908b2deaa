/*
 * Shows the update prompt after the first server update and every later one, reading the prompt
 * configuration from the storage knobs each time.
 */
using pririto.core;
using pririto.storage;
using pririto.ui.Views;

public class UpdatePromptComponent : AppComponent
{
	public UpdatePromptComponent (string gameName, string gameObjectName) : base (gameName, gameObjectName)
	{
		componentName = "UpdatePromptComponent";
	}

	public override void onStartApp () {}

	public override void onInitialServerUpdate()
	{
		ShowUpdatePrompt ();
	}

	public override void onServerUpdate ()
	{
		ShowUpdatePrompt ();
	}

	private void ShowUpdatePrompt ()
	{
		UpdatePrompt.Init(UpdatePromptConfig);		
	}

	/// <summary>
	/// Virtual, so a subclass can supply another configuration.
	/// </summary>
	public virtual JsonDictionary UpdatePromptConfig { get { return App.Storage.getKnobs().getUpdatePromptConfiguration();}}
}
