/*
 * On awake, destroys each listed target and clears the list; only when there were targets can it
 * also destroy its own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnAwakeDestroyObjects : MonoBehaviour
{
	public bool destroyThisObjectOnComplete;
	public List<Transform> targets = new List<Transform>();
	
	void Awake()
	{
		if(targets.Count > 0)
		{
			for(int i = 0; i < targets.Count; i++)
			{
				NGUITools.Destroy(targets[i].gameObject);
			}
			targets.Clear();
			if(destroyThisObjectOnComplete)
			{
				NGUITools.Destroy(this.gameObject);
			}
		}
	}
}
