// Queue priorities used when enabling connectionless popups (0 is shown first, 255 last).
public static class ConnectionlessPopupFlags
{
	/// <summary>Shown after the normal popups in the queue.</summary>
	public const int EDIT_MODE_ONLY = 200;
}
