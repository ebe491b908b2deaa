// Images the game ships for its lists (more-games icons...): whether one is there and loading it.
using System;
using UnityEngine;

public static class ImageRequest
{
	/// <summary>Folder under Resources that holds the shipped images.</summary>
	public const string LOCAL_FOLDER = "Images/";

	public static bool ImageInLocal(string assetName)
	{
		return !string.IsNullOrEmpty(assetName) && Resources.Load<Texture2D>(LOCAL_FOLDER + assetName) != null;
	}

	/// <summary>The shipped image, also handed to onLoaded when one is given.</summary>
	public static Texture2D LoadLocally(Action<Texture2D> onLoaded, string assetName)
	{
		Texture2D texture = string.IsNullOrEmpty(assetName) ? null : Resources.Load<Texture2D>(LOCAL_FOLDER + assetName);
		if (onLoaded != null)
		{
			onLoaded(texture);
		}
		return texture;
	}
}
