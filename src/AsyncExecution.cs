using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions later on the main thread: one after a delay, or one per item of a list spread over
/// frames a batch at a time. HaltActions drops what is pending, as a scene change does.
/// </summary>
public class AsyncExecution : MonoSingletonSelfGenerating<AsyncExecution>
{
	private class Pending
	{
		public Action action;
		public float due;
	}

	private readonly List<Pending> pending = new List<Pending>();

	/// <summary>
	/// Raised by HaltActions; a running MultiAsync stops when it sees a newer value.
	/// </summary>
	private int generation;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Runs the action once the given seconds of game time have passed.
	/// </summary>
	public void Async(Action action, float delaySeconds)
	{
		if (action == null)
		{
			return;
		}
		pending.Add(new Pending { action = action, due = Time.time + delaySeconds });
	}

	/// <summary>
	/// Calls the action for each item, batchSize items a frame.
	/// </summary>
	public IEnumerator MultiAsync<T>(IEnumerable<T> items, Action<T> action, int batchSize)
	{
		int started = generation;
		int inBatch = 0;
		foreach (T item in new List<T>(items))
		{
			if (generation != started)
			{
				yield break;
			}
			action(item);
			inBatch++;
			if (inBatch >= Math.Max(1, batchSize))
			{
				inBatch = 0;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Drops every pending delayed action and stops the running batches.
	/// </summary>
	public void HaltActions()
	{
		pending.Clear();
		generation++;
	}

	private void Update()
	{
		if (pending.Count == 0)
		{
			return;
		}
		float now = Time.time;
		List<Pending> due = pending.FindAll(p => p.due <= now);
		foreach (Pending p in due)
		{
			pending.Remove(p);
		}
		foreach (Pending p in due)
		{
			try
			{
				p.action();
			}
			catch (Exception e)
			{
				D.LogClientError("AsyncExecution: " + e);
			}
		}
	}
}
