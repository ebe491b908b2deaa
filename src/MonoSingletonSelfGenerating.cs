using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton that finds its instance in the loaded scenes and, when there is none,
/// creates a new object named after the type holding it.
/// </summary>
public class MonoSingletonSelfGenerating<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<T>();
				if (_Instance == null)
				{
					_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _Instance;
		}
	}
}
