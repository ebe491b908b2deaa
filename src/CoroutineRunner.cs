// Runs coroutines for code that is not a MonoBehaviour, passing each an optional argument.
using System;
using System.Collections;
using UnityEngine;

public class CoroutineRunner : MonoBehaviour
{
	public Coroutine run(Func<object, IEnumerator> routine, object parameters = null)
	{
		return StartCoroutine(routine(parameters));
	}
}
