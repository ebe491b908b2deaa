// Loads the slots games' assets from Resources by path. The extension names the asset file the way the
// editor stores it; at run time it is dropped. logMissing reports an asset that is not there.
using UnityEngine;

public static class SlotsResources
{
	public static T Load<T>(string path, string extension, bool logMissing) where T : Object
	{
		string resourcePath = path;
		if (!string.IsNullOrEmpty(extension) && resourcePath.EndsWith(extension, System.StringComparison.OrdinalIgnoreCase))
		{
			resourcePath = resourcePath.Substring(0, resourcePath.Length - extension.Length);
		}
		T asset = Resources.Load<T>(resourcePath);
		if (asset == null && logMissing)
		{
			Debug.LogError("SlotsResources: no " + typeof(T).Name + " at " + path + extension);
		}
		return asset;
	}
}
