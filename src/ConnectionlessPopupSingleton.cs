// Base of a connectionless popup that the game reaches as a singleton: Instance is the popup's window, loaded through ConnectionlessPopupManager the first time it is asked for.
using UnityEngine;

public class ConnectionlessPopupSingleton<T> : MonoBehaviour where T : Component
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ConnectionlessPopupManager.GetWindow<T>();
			}
			return instance;
		}
	}
}
