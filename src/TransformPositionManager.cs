/*
 * Keeps a name-to-Transform registry that RegisterTransformPosition and
 * RegisterMultipleTransformPositions fill and that callers such as AssignFlyingPositions read.
 * Single transforms and arrays live in separate dictionaries, so one name can hold one of each.
 * Registering a name again replaces its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransformPositionManager : MonoSingleton<TransformPositionManager>
{
	public const string baseCoinStackSpawns = "BASE_COIN_STACK_SPAWNS";
	public const string baseCoinStackCenter = "BASE_COIN_STACK_CENTER";
	public const string baseCoinDestination = "CoinDestination";

	private Dictionary<string, Transform> transforms = new Dictionary <string, Transform>();
	private Dictionary< string, Transform[]> multiTransforms = new Dictionary<string, Transform[]>();

	public void RegisterPosition (string name, Transform transform)
	{
		if (!transforms.ContainsKey(name))
		{
			transforms.Add(name, transform);
		}
		else
		{
			transforms[name] = transform;
		}
	}

	public void RegisterPositions (string name, Transform[] transforms)
	{
		if (!multiTransforms.ContainsKey(name))
		{
			multiTransforms.Add(name, transforms);
		}
		else
		{
			multiTransforms[name] = transforms;
		}
	}

	/// <summary>
	/// An unknown name yields null rather than an exception. GetGameObject and
	/// GetTransformComponent build on this lookup and so also return null for such names.
	/// </summary>
	public Transform GetPosition (string name)
	{
		if (transforms.ContainsKey(name))
		{
			return transforms[name];
		}

		return null;
	}

	public Transform[] GetPositions (string name)
	{
		if (multiTransforms.ContainsKey(name))
		{
			return multiTransforms[name];
		}

		return null;
	}

	public GameObject GetGameObject (string name)
	{
		Transform transform = GetPosition(name);
		
		if (transform == null)
		{
			return null;
		}

		return transform.gameObject;
	}

	public T GetTransformComponent<T> (string name) where T : Component
	{
		Transform transform = GetPosition(name);
		
		if (transform == null)
		{
			return null;
		}

		return transform.GetComponent<T>();
	}
}
