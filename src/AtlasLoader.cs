// Base of the components that point a shared reference atlas at the right art when they start.
using UnityEngine;

public abstract class AtlasLoader : MonoBehaviour
{
	public UIAtlas referenceAtlas;

	protected virtual void Start()
	{
		LoadCorrectAtlas();
	}

	protected abstract void LoadCorrectAtlas();
}
