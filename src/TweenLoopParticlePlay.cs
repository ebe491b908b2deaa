/*
 * Whenever Finished is called, resets the tween and plays it forward from the start, and replays
 * the particles with it.
 */
using UnityEngine;

public class TweenLoopParticlePlay : MonoBehaviour
{
	private UITweener tweener;
	public ParticleSystem particles;
	
	public void Finished()
	{
		tweener.Reset();
		tweener.Play(true);
				
		particles.Play();
	}
	
	// Use this for initialization
	void Start () 
	{
		tweener = GetComponent<UITweener>();
	}
}
