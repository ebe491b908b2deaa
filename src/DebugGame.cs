// Facts about the running platform for the debug info panel.
using System.Text;
using UnityEngine;

public static class DebugGame
{
	public static string PlatformInfo
	{
		get
		{
			// Application.platform gives Unity's runtime platform name, while
			// DeviceProperties.Platform below gives the game's own short name, which can differ,
			// such as "kindle" for an Amazon Android device.
			StringBuilder sb = new StringBuilder();
			sb.Append("Platform: ").Append(Application.platform).Append('\n');
			sb.Append("Device: ").Append(DeviceProperties.DeviceModel).Append(" (").Append(DeviceProperties.Platform).Append(")\n");
			sb.Append("OS: ").Append(DeviceProperties.OSVersion).Append('\n');
			sb.Append("Version: ").Append(DeviceIdPlugin.GetClientVersion()).Append('\n');
			sb.Append("Language: ").Append(DeviceProperties.LanguageCode).Append('\n');
			// Screen size in pixels; being the last entry, it has no trailing newline.
			sb.Append("Screen: ").Append(Screen.width).Append('x').Append(Screen.height);
			return sb.ToString();
		}
	}
}
