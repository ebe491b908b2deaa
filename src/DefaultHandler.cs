using UnityEngine;

/// <summary>
/// Base of the game's handlers: one instance of T kept across scene loads, found in the scene or
/// created on first use. Subclasses put their set-up in AwakeLogic.
/// </summary>
public class DefaultHandler<T> : MonoSingletonSelfGenerating<T> where T : DefaultHandler<T>
{
	protected const string CREDITS = PackagesManager.CREDITS;

	/// <summary>
	/// The running player, for handlers that read or change it.
	/// </summary>
	protected Player Player
	{
		get { return App.Player; }
	}

	private void Awake()
	{
		// A second copy (e.g. from a reloaded scene) removes itself so the first stays the instance.
		if (PersistentGameObject.KeepFirst(ref _Instance, (T)this, true)) AwakeLogic();
	}

	protected virtual void AwakeLogic()
	{
	}

	/// <summary>
	/// Gives the player an amount of a consumable; credits may be negative to take back a bonus.
	/// </summary>
	protected void RewardPlayer(Consumable consumable, decimal amount)
	{
		switch (consumable)
		{
			case Consumable.credits:
				App.Player.AddCredits(amount);
				break;
			default:
				D.LogClientError(GetType().Name + " cannot reward " + consumable + " (" + amount + ")");
				return;
		}
		App.Player.SaveState();
	}
}
