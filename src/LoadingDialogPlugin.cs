using UnityEngine;

// The native loading dialog of the mobile builds, hidden through the device's plugin.
public static class LoadingDialogPlugin
{
	public static void hide()
	{
		AndroidJavaClass ajc = new AndroidJavaClass("com.pririto.plugins.loadingdialog.LoadingDialogPlugin");
		AndroidJavaObject plugin = ajc.CallStatic<AndroidJavaObject>("instance");
		if (plugin != null)
		{
			plugin.Call("hide");
		}
	}
}
