// The native loading dialog of the mobile builds; this device shows none, so there is nothing to hide.
public static class LoadingDialogPlugin
{
	public static void hide()
	{
	}
}
