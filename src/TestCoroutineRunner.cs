/*
 * Exercises CoroutineRunner's run method with instance and static coroutines that take an object
 * argument. Each coroutine logs a counter ten times at half-second intervals.
 */
using UnityEngine;
using System.Collections;

public class StaticTestCoRoutineRunnner 
{
	public static IEnumerator myTestCoroutine(object parameters)
	{
		for(int i = 0; i < 10; i ++){
			yield return new WaitForSeconds(0.5f);
			Debug.Log("static : " + i);
		}
	}
}


public class TestCoRoutineRunner : MonoBehaviour
{
	public void  test()
	{
		MonoSingletonSelfGenerating<CoroutineRunner>.Instance.run(myTestCoroutine);// now we have a null generic arg. 		
		// The string passed here becomes the parameters argument, which myPtestCoRoutine casts
		// back to string for its log prefix.
		MonoSingletonSelfGenerating<CoroutineRunner>.Instance.run(myPtestCoRoutine, "working");// pretty neat.

		MonoSingletonSelfGenerating<CoroutineRunner>.Instance.run(StaticTestCoRoutineRunnner.myTestCoroutine);// now we have a null generic arg. 	
	}


	
	IEnumerator myTestCoroutine(object parameters)
	{
		for(int i = 0; i < 10; i ++){
			yield return new WaitForSeconds(0.5f);
			Debug.Log("test : " + i);
		}
	}


	IEnumerator myPtestCoRoutine(object parameters)
	{
			for(int i = 0; i < 10; i ++){
				yield return new WaitForSeconds(0.5f);
				Debug.Log((string)parameters +" : " + i);
			}
	}
}
